/*
 * Shows an About dialog, replacing the designer's fixed product text with the running
 * application's name and version.
 */
using System.Windows.Forms;

namespace CYVORIOEXPLORER
{
    public partial class About : Form
    {
        public About()
        {
            InitializeComponent();
            // Runs after InitializeComponent, since that call would otherwise reset this label
            // text.
            labelProduct.Text = Application.ProductName + " " + Application.ProductVersion;
        }
    }
}
