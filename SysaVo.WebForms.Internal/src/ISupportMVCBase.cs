namespace SysaVo.WebForms.Internal
{
    /// <summary>
    /// Marks a control that can be rendered by the MVC helpers; those that can render
    /// themselves implement ISupportMVC.
    /// </summary>
    public interface ISupportMVCBase
    {
    }
}
