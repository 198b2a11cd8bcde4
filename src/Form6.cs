using System.Windows.Forms;

namespace sb_manager
{
    /// <summary>
    /// Shows the progress of manager.log_in.
    /// </summary>
    public partial class Form6 : Form
    {
        public Form6()
        {
            InitializeComponent();
        }
    }
}
