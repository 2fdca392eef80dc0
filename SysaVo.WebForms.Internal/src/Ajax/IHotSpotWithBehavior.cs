/*
 * A hot spot that also carries its Ajax behaviors and the attributes they share.
 */
namespace SysaVo.WebForms.Internal.Ajax
{
    public interface IHotSpotWithBehavior : IHotSpot
    {
        AjaxBehavior[] Behaviors { get; }
        BehaviorAttributes BehaviorAttributes { get; }
    }
}
