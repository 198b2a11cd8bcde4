using System.Windows.Forms;

namespace sb_manager
{
    /// <summary>
    /// Takes the links to download, one a line.
    /// </summary>
    public partial class Form2 : Form
    {
        public Form2()
        {
            InitializeComponent();
        }
    }
}
