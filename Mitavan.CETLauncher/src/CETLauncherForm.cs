/*
 * A borderless, banner-only window whose whole layout comes from InitializeComponent.
 */
using System.Windows.Forms;

namespace Mitavan.CETLauncher
{
    public partial class CETLauncherForm : CETBaseForm
    {
        public CETLauncherForm()
        {
            InitializeComponent();
        }
    }
}
