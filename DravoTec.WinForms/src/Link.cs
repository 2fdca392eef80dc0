using System;
using System.ComponentModel;
using System.Drawing;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
    /// <summary>
    /// The hyperlink of a chart element (point, title, grid line...). The target may hold macros
    /// that the host expands for the owning element when the final url is read.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Link : ILink, IPersistable
    {
        private IUIObject owner;
        private ILinkHost host;
        private bool hasEvent;
        private string url;

        public Link()
        {
        }

        internal Link(IUIObject owner, ILinkHost host, bool hasEvent)
        {
            this.owner = owner;
            this.host = host;
            this.hasEvent = hasEvent;
        }

        /// <summary>
        /// Binds the link to its element and to the chart, for example after loading. A link that
        /// already has a target tells the new host that urls are in use.
        /// </summary>
        public void Init(IUIObject owner, ILinkHost host)
        {
            this.owner = owner;
            this.host = host;
            if (host != null && !string.IsNullOrEmpty(url))
                host.HasUrls = true;
        }

        /// <summary>
        /// A copy with the same target for another element. The element's own changes then never
        /// reach the link it was copied from.
        /// </summary>
        internal Link CloneLink(IUIObject owner, ILinkHost host)
        {
            Link link = new Link(owner, host, hasEvent);
            link.url = url;
            link.OnMouseOver = OnMouseOver;
            link.OnMouseOut = OnMouseOut;
            link.OnClick = OnClick;
            link.OnMouseDown = OnMouseDown;
            link.OnMouseUp = OnMouseUp;
            link.OnContextMenu = OnContextMenu;
            return link;
        }

        /// <summary>
        /// Reads or writes the link of an element under "Link". An empty link is not written, and a
        /// file without one keeps the current link.
        /// </summary>
        internal static Link SerializeLink(IPersistBase persist, Link link)
        {
            Link value = (link != null && link.IsEmpty) ? null : link;
            Link result = (Link)persist.Serialize("Link", value, "Link", ObjFlags.Nullable);
            return result ?? link;
        }

        void IPersistable.Serialize(bool saving, IPersistBase persist)
        {
            persist.Serialize("Url", ref url);
        }

        /// <summary>
        /// Gets or sets the target of the link. It may contain macros, which are expanded for the
        /// owning element.
        /// </summary>
        [DefaultValue(null), NotifyParentProperty(true), EldevexDescription("Link.Url")]
        public string Url
        {
            get { return url; }
            set
            {
                url = value;
                if (host != null && !string.IsNullOrEmpty(value))
                    host.HasUrls = true;
            }
        }

        public override string ToString()
        {
            return "Link";
        }

        #region ILink

        string ILink.Target
        {
            get { return url; }
        }

        /// <summary>
        /// Null when there is no target, which callers take as no link.
        /// </summary>
        [Browsable(false)]
        public string FinalUrl
        {
            get
            {
                if (string.IsNullOrEmpty(url))
                    return null;
                string final = ExpandMacrosIfNeeded(url);
                if (host != null)
                    final = host.ResolveUrl(final);
                return final;
            }
        }

        bool ILink.Reload
        {
            get { return false; }
        }

        /// <summary>
        /// A link that raises the element's click event even without a target.
        /// </summary>
        [Browsable(false)]
        public bool PostBack
        {
            get { return hasEvent; }
            set { hasEvent = value; }
        }

        [Browsable(false)]
        public bool IsEmpty
        {
            get { return string.IsNullOrEmpty(url) && !hasEvent; }
        }

        ILink ILink.Clone(SysaVo.WebForms.Internal.IHotSpot owner, SysaVo.WebForms.Internal.ILinkHost host)
        {
            return CloneLink(this.owner, this.host);
        }

        [Browsable(false)]
        public string OnMouseOver { get; set; }

        [Browsable(false)]
        public string OnMouseOut { get; set; }

        [Browsable(false)]
        public string OnClick { get; set; }

        [Browsable(false)]
        public string OnMouseDown { get; set; }

        [Browsable(false)]
        public string OnMouseUp { get; set; }

        [Browsable(false)]
        public string OnContextMenu { get; set; }

        /// <summary>
        /// Only a target with a macro ('%') is handed to the host, and only when the link knows
        /// its element.
        /// </summary>
        public string ExpandMacrosIfNeeded(string text)
        {
            if (text == null || host == null || owner == null || text.IndexOf('%') < 0)
                return text;
            return host.ExpandMacros(text, owner);
        }

        #endregion
    }
}
