// Stand-in for the licence manager of the commercial PDF library that 003 ObdeRen uses. No key is
// valid for the stand-in: every key is refused, as the real library refuses a key it rejects.
using System;

namespace BitMiracle.Docotic
{
    public static class LicenseManager
    {
        public static void AddLicenseData(string licenseData)
        {
            throw new ArgumentException("The license key is not valid.", nameof(licenseData));
        }
    }
}
