/*
 * Form that only sets its caption and icon, with no controls or behavior of its own.
 */
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class UnmanagedDependenciesDownloader : Form
    {
        public UnmanagedDependenciesDownloader()
        {
            this.Text = "Download Unmanaged Dependencies";
            this.Icon = Properties.Resources.MapSuite;
        }
    }
}
