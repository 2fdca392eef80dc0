/*
 * A container that exposes its bindings and its resource dictionary.
 */
namespace SysaVo.WebForms.Internal.Vector
{
    public interface IDrawableContainer
    {
        BindingCollection Bindings { get; }
        ResourceDictionary Resources { get; }
    }
}
