using System;
using System.Windows.Forms;

namespace GingerExSetup
{
    public partial class SetupForm : Form
    {
        private readonly FinishPage finishPage = new FinishPage();

        /// <summary>
        /// The form is only a host, and its designer adds no controls. It hosts a wizard whose page
        /// holds the finish page.
        /// </summary>
        public SetupForm()
        {
            InitializeComponent();
            WizardPage page = new WizardPage();
            page.Controls.Add(finishPage);
            Wizard wizard = new Wizard { Dock = DockStyle.Fill };
            wizard.Pages.Add(page);
            Controls.Add(wizard);
        }

        /// <summary>
        /// Program sets the mode of an uninstall after it creates the form, so the mode is read
        /// when the form is shown.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (SetupProcessInfo.Mode == SetupMode.UnInstall)
            {
                finishPage.StartUnInstall();
            }
            else
            {
                finishPage.StartInstall();
            }
        }
    }
}
