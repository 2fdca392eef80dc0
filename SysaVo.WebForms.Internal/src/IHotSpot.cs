/*
 * A clickable region with an ID, a title and a link.
 */
namespace SysaVo.WebForms.Internal
{
    public interface IHotSpot : ICommandContext
    {
        string ID { get; }
        string Title { get; }
        ILink Link { get; }

    }
}
