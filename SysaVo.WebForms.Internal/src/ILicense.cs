/*
 * Read-only view of a license: expiry state, days remaining, serial, message and extra values by
 * key.
 */
using System;

namespace SysaVo.WebForms.Internal
{
    public interface ILicense
    {
        bool Expires { get; }
        bool Expired { get; }

        string GetExtraValue(string key);

        string Serial { get; }
        string Message { get; }
        int DaysRemaining { get; }
        DateTime ActivationDate { get; }
    }

}
