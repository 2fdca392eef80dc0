/*
 * Style contracts for components and controls, plus the enum for the target platform.
 */
namespace SysaVo.WebForms.Internal
{
    public interface IStyledComponent
    {
        string Class { get; }
        string[] FixedStyles { get; }
    }

    public interface IStyledControl
    {
        bool UseStyles {get;}
        string StylePrefix { get; }
    }

    public enum Platform
    {
        DotNet,
        Java
    }
}
