using System.Windows.Forms;
using Mitavan.CETLauncher;
using Xunit;

namespace Mitavan.Tests
{
    public class LauncherBannerTests
    {
        [Fact]
        public void WithoutAnInstalledInstanceTheBannerWindowShows()
        {
            Form shown = null;
            bool hadBanner = false;
            TestEnv.RunMainWithForms(typeof(CETLauncherForm).Assembly, new string[0], form =>
            {
                shown = form;
                hadBanner = form.BackgroundImage != null;
                form.Close();
            });
            Assert.IsType<CETLauncherForm>(shown);
            Assert.True(hadBanner);
        }
    }
}
