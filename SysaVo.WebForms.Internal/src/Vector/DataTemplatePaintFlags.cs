/*
 * The values are separate bits, so both options together are 0x0001 | 0x0002, which is 3.
 */
namespace SysaVo.WebForms.Internal.Vector
{
    public enum DataTemplatePaintFlags
    {
        Connected     = 0x0001,
        IgnoreUIClass = 0x0002
    }
}
