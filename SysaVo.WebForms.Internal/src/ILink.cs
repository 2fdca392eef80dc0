namespace SysaVo.WebForms.Internal
{
    //ILink interface is the base of all link objects used with ILinkHost objects.
    // ILink's, and its descendants, offer the logic to determine the 'URL' where 
    // an iteration over the Target properties should resolve to.
    public interface ILink
    {
        // Target is guaranteed to not be null and no zero length
        // returns the target only stored with serialized state
        // this is normally a relative URL
        string Target { get; }

        // FinalUrl is guaranteed to not be null and no zero length
        // FinalUrl is the target that may or may not have been processed
        // by the Url rewriting engine, or may have been rebuilt by adding
        // information from the ownerMap. It is lazy evaluated and cached
        // until dirty. 
        string FinalUrl { get; }

        // Reload indicates if the content if the link target may or not
        // overwrite the current hosting web page or may only affect a
        // a named frame or popup window.
        // This value is immutable after the link has been created
        // and is copied to any objects cloned.
        bool Reload { get; }



        // Indicates if the link allows no URL to be 
        // determined.
        bool IsEmpty { get;  }

        /// <summary>
        /// Clones the link for a new owner and host, so macro expansion and caching use the new
        /// pair.
        /// </summary>
        ILink Clone(IHotSpot owner, ILinkHost host);

        /// <summary>
        /// These hold client script text for the matching browser events.
        /// </summary>
        string OnMouseOver { get; set; }
        string OnMouseOut { get; set; }
        string OnClick { get; set; }
        string OnMouseDown { get; set; }
        string OnMouseUp { get; set; }
        // OnContextMenu is used to specify the context menu assigned
        // to the hotspot. This will be set to a non default context 
        // menu when the map have declared more than one ContextMenu
        // object, or when a ContextMenu is assigned to an individual 
        // hot spot.
        string OnContextMenu { get; set; }

        // Used by hot spots to add proper modifiers to the target (like zoom and title)
        string ExpandMacrosIfNeeded(string url);
    }

    // The ILinkHost interface indicates that the parent of an ILink
    // provides support for items (flash items) that can help generating
    // correct URL's at runtime.
    // All flash items are identified by string names; which are passed
    // to the ExpandMacros method when called by hosted ILink's objects
    // within the default process. All ILinkHost hosted links will defer
    // the process of revising their target when needed and pass the
    // target to the ILinkHost object and call the ExpandMacros method
    // giving the owner IHotSpot object. All ILink's will cache results
    // when possible.
    public interface ILinkHost
    {
        /// <summary>
        /// Set when any hosted link needs URL processing, so hosts can skip work when none do.
        /// </summary>
        bool HasUrls { get; set; }
        /// <summary>
        /// Expands named flash items in url using data from the owner hot spot.
        /// </summary>
        string ExpandMacros(string url, IHotSpot owner);
        /// <summary>
        /// Turns an application-relative URL into one the browser can load.
        /// </summary>
        string ResolveUrl(string relativeUrl);
    }
}
