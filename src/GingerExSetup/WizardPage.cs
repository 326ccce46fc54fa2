/*
 * WizardPage is a panel that serves as one page of a Wizard control, and WizardPagesCollection is
 * the page list a Wizard owns. The collection keeps the owner's SelectedIndex in step with list
 * changes: each insert selects the new page, and removing the selected page moves the selection to
 * the page now at that index, or to the last page. Changing a page's Style either re-selects it in
 * its Wizard or repaints it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace GingerExSetup
{
    [Designer(typeof (WizardPageDesigner))]
    [DefaultEvent("Click")]
    public class WizardPage : Panel
    {
        private WizardPageStyle style;
        public WizardPage()
        {
        }


        [Category("Wizard")]
        [DefaultValue(WizardPageStyle.Standard)]
        [Description("Gets or sets the style of the wizard page.")]
        public WizardPageStyle Style
        {
            get { return style; }
            set
            {
                if (style != value)
                {
                    style = value;

                    // When the page sits in a Wizard, it is assigned again as the selected page
                    // only if it is already current. A Wizard page that is not selected gets no
                    // repaint here, and a page with no Wizard parent is simply invalidated.
                    if (Parent is Wizard)
                    {
                        if (((Wizard) Parent).SelectedPage == this)
                        {
                            ((Wizard) Parent).SelectedPage = this;
                        }
                    }
                    else
                    {
                        Invalidate();
                    }
                }
            }
        }

        #region Nested type: WizardPageDesigner

        /// <summary>
        /// ParentControlDesigner lets the page host child controls at design time, while the Locked
        /// rule keeps it from being moved or resized on the design surface.
        /// </summary>
        internal class WizardPageDesigner : ParentControlDesigner
        {
            public override SelectionRules SelectionRules
            {
                get { return SelectionRules.Visible | SelectionRules.Locked; }
            }
        }

        #endregion
    }

    public class WizardPagesCollection : CollectionBase
    {
        private Wizard owner;

        internal WizardPagesCollection(Wizard owner)
        {
            this.owner = owner;
        }

        public WizardPage this[int index]
        {
            // Add and Insert accept any Control, but this getter casts to WizardPage, so reading
            // an entry that is not a WizardPage throws InvalidCastException.
            get { return (WizardPage) List[index]; }
            set { List[index] = value; }
        }

        public int Add(Control value)
        {
            return List.Add(value);
        }

        public void AddRange(Control[] pages)
        {
            // Each Add raises OnInsertComplete, so after AddRange the last page in the array is
            // the selected one.
            foreach (Control page in pages)
            {
                Add(page);
            }
        }

        public int IndexOf(Control value)
        {
            return List.IndexOf(value);
        }

        public void Insert(int index, Control value)
        {
            List.Insert(index, value);
        }

        public void Remove(Control value)
        {
            List.Remove(value);
        }

        public bool Contains(Control value)
        {
            return List.Contains(value);
        }

        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            // Inserting at index 2 makes page 2 the owner's selected page, whatever was selected
            // before.
            owner.SelectedIndex = index;
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);

            // With three pages and page 2 selected, removing it leaves a count of 2, so index 2
            // fails the test and selection moves to 1. Removing the only page sets SelectedIndex
            // to -1. Removing a page that is not selected leaves SelectedIndex unchanged.
            if (owner.SelectedIndex == index)
            {
                if (index < InnerList.Count)
                {
                    owner.SelectedIndex = index;
                }
                else
                {
                    owner.SelectedIndex = InnerList.Count - 1;
                }
            }
        }
    }
}
