/*
 * A named extension with Start and Stop calls.
 */
namespace SysaVo.WebForms.Internal
{
    public interface IPSSExtension
    {
        string Name { get; }
        void Start();
        void Stop();
    }
}
