using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public interface ILicenseKeySource
    {
        string GetLicenseKey(Type type, string keyName, ref LicenseFlags flags);
    }
}
