using System.ComponentModel;
using DravoTec.WinForms;
using Xunit;

namespace Chart.Tests
{
    public class LicenceTests
    {
        // This machine has no licence key for the chart: no licenses.licx resource in the calling
        // assembly and no HKEY_CLASSES_ROOT\Licenses key. new Chart() must get through its resource
        // loading (a missing resource would throw MissingManifestResourceException first) and then
        // be refused by the chart's own licence provider, whose message names the run-time check.
        [Fact]
        public void NewChart_IsRefusedByTheLicenceCheck()
        {
            LicenseException ex = Assert.Throws<LicenseException>(() => new DravoTec.WinForms.Chart());
            Assert.Equal(typeof(DravoTec.WinForms.Chart), ex.LicensedType);
            Assert.Contains("Run Time license", ex.Message);
        }
    }
}
