using System.Windows.Forms;

namespace GingerExSetup
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// The form is only a host, and its designer adds no controls.
        /// </summary>
        public Form1()
        {
            InitializeComponent();
        }
    }
}
