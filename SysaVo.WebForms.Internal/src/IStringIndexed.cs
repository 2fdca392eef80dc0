/*
 * An object with a settable ID, an ID prefix and an event raised when the ID changes.
 */
namespace SysaVo.WebForms.Internal
{
    public interface IStringIndexed
    {
        string ID { get; set; }
        string IDPrefix { get; }

        event ValueChangedEventHandler<string> IDChanged;
    }

}
