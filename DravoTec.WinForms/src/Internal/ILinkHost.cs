using System;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// The chart as host of the links of its objects: expands the macros of a link's target for the
    /// UI object that owns it.
    /// </summary>
    public interface ILinkHost
    {
        bool HasUrls { get; set; }
        string ExpandMacros(string text, IUIObject owner);
        string ResolveUrl(string url);
        int GetExtensionIndex(object extension);
        string GetCrossPostUrl(string url, string name);
        string GetPostBackUrl(string eventName, bool asynchronous);
    }
}
