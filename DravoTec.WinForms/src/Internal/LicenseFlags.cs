using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// Licence state bits (a..ao, read from the licence payload) and the error codes the checks
    /// report. The payload only carries the low 32 bits.
    /// </summary>
    [Flags]
    public enum LicenseFlags : long
    {
        None = 0,
        OK = 0,
        a = 1L << 0, b = 1L << 1, c = 1L << 2, d = 1L << 3, e = 1L << 4, f = 1L << 5, g = 1L << 6,
        h = 1L << 7, i = 1L << 8, j = 1L << 9, k = 1L << 10, l = 1L << 11, m = 1L << 12, n = 1L << 13,
        o = 1L << 14, p = 1L << 15, q = 1L << 16, r = 1L << 17, s = 1L << 18, t = 1L << 19, u = 1L << 20,
        v = 1L << 21, w = 1L << 22, x = 1L << 23, y = 1L << 24, z = 1L << 25, aa = 1L << 26, ae = 1L << 27,
        al = 1L << 28, am = 1L << 29, an = 1L << 30, ao = 1L << 31,
        MissingLicense = u,
        Invalid = w,
        Expired = aa,
        InitializedM = 1L << 32,
        CallerRequired = ae, // a payload bit: ae is otherwise only an error code, never an active flag
        UnknownException = 1L << 34,
        MissingCryptoProvider = 1L << 35,
        MismatchVerificationException = 1L << 36,
        SecurityException = 1L << 37
    }
}
