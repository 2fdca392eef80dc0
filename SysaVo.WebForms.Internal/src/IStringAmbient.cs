/*
 * Supplies a culture and strings looked up by key.
 */
using System.Globalization;

namespace SysaVo.WebForms.Internal
{
    public interface IStringAmbient
    {

        CultureInfo Culture { get; }
        string GetStringFromTable(string key);
    }

}
