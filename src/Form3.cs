using System.Windows.Forms;

namespace sb_manager
{
    /// <summary>
    /// Edits the settings: download folder, most downloads at once, user name and password.
    /// </summary>
    public partial class Form3 : Form
    {
        public Form3()
        {
            InitializeComponent();
        }
    }
}
