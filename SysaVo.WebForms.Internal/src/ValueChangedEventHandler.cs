/*
 * Generic handler for value-change events that carry a typed argument.
 */
namespace SysaVo.WebForms.Internal
{
    public delegate void ValueChangedEventHandler<T>(object sender, ValueChangedEventArgs<T> args);
}
