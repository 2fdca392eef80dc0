/*
 * Receives the string ambient that supplies a culture and strings by key.
 */
namespace SysaVo.WebForms.Internal
{
    public interface IRequireStringAmbient
    {
        void SetAmbient(IStringAmbient ambient);
    }
}
