using System.Windows.Forms;

namespace GingerExSetup
{
    public enum WizardPageStyle
    {
        Standard
    }

    /// <summary>
    /// Owns the wizard pages and shows the selected one, filling the wizard.
    /// </summary>
    public class Wizard : UserControl
    {
        private int selectedIndex = -1;

        public Wizard()
        {
            Pages = new WizardPagesCollection(this);
        }

        public WizardPagesCollection Pages { get; }

        /// <summary>
        /// -1 when no page is selected.
        /// </summary>
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                WizardPage page = value == -1 ? null : Pages[value];
                selectedIndex = value;
                foreach (Control control in Controls)
                {
                    control.Visible = control == page;
                }
                if (page != null && !Controls.Contains(page))
                {
                    page.Dock = DockStyle.Fill;
                    Controls.Add(page);
                }
                page?.Invalidate();
            }
        }

        /// <summary>
        /// Setting the selected page again re-applies it.
        /// </summary>
        public WizardPage SelectedPage
        {
            get { return selectedIndex == -1 ? null : Pages[selectedIndex]; }
            set { SelectedIndex = Pages.IndexOf(value); }
        }
    }
}
