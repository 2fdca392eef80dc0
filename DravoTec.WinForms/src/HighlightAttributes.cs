/*
 * Tracks mouse-driven highlighting for a chart and holds the resolver that decides which elements
 * count as highlighted and how they look. Hover, move, leave and key input from a highlight source
 * check the Active flag, count hover ticks against Speed and hit-test through the source, then
 * reach SetHighlight. SetHighlight builds the mode from the flags, swaps the resolver and raises
 * Highlighting, whose handlers may replace the resolver, and then Highlighted. A single m_flags
 * bit set holds both saved settings (Enabled, Dimmed, IgnorePointAttributes) and runtime state
 * (Active, Ignored, Hovered, Pending, Url), and a lock counter suspends Active while a highlight
 * set through code is shown. At render time ApplyHighlight applies the gallery's Highlight
 * attributes and then this object's own PointAttributes to each element.
 */
using System;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Highlight;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace DravoTec.WinForms
{
    /// <summary>
    /// This class allows for setting highlight attributes. If you simply wish to use the default rendering and
    /// behavior you can use Enabled by itself. If the element needs highlighted attributes they are picked up
    /// from the Highlight property of the gallery attributes.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public sealed class HighlightAttributes :
#pragma warning disable 1591
        IPersistable,
        IHighlightManager,
        IRequiresAmbient,
        IDisposable
    {
        /// <summary>
        /// Current highlight mode; its low three bits are copied from m_flags, and the On bit is
        /// added by SetHighlight.
        /// </summary>
        HighlightModes m_mode;
        HighlightSpeed m_speed = HighlightSpeed.Normal;
        HighlightFlags m_flags = HighlightFlags.DefaultFlags;
        /// <summary>
        /// Source recorded while input is ignored, so that entering a different source can end the
        /// ignore state.
        /// </summary>
        IHighlightSource m_focusSource;
        /// <summary>
        /// Owning chart; it is used for hit tests, for mouse capture checks and for URL processing.
        /// </summary>
        Chart m_ambient;
        /// <summary>
        /// Nesting count from Lock; while it is non-zero the Active bit stays cleared regardless of
        /// Enabled.
        /// </summary>
        int m_globalLocking;
        IHighlightResolver m_resolver;
        /// <summary>
        /// Number of hover notifications since the last move or leave, compared against Speed.
        /// </summary>
        int m_hoverTime;
        PointAttributes m_pointAttributes;
        /// <summary>
        /// The gallery's Highlight point attributes, reused by ApplyHighlight while the gallery and
        /// mode are unchanged.
        /// </summary>
        PointAttributes m_highlightAttributes;
        /// <summary>
        /// The gallery that m_highlightAttributes belongs to; -1 marks "none", so the next
        /// ApplyHighlight fetches the attributes again.
        /// </summary>
        Gallery m_affectedGallery;
        /// <summary>
        /// Mode seen by the last ApplyHighlight; a change forces the gallery attributes to be
        /// fetched again.
        /// </summary>
        HighlightModes m_lastMode;
        event HighlightEventHandler m_highlight;
        event HighlightingEventHandler m_highlighting;

        public
            HighlightAttributes()
            : this(null)
        {
        }

        internal
            HighlightAttributes(Chart ambient)
        {
            m_ambient = ambient;
        }

        /// <summary>
        /// Drops the gallery highlight attributes, so the next ApplyHighlight obtains them again
        /// from the gallery type.
        /// </summary>
        void
            ResetHighlightAttributes()
        {
            m_highlightAttributes = null;
            m_affectedGallery = (Gallery)(-1);
        }

        /// <summary>
        /// Disposes only the lazily created own PointAttributes, then clears the gallery highlight
        /// attributes.
        /// </summary>
        void
            IDisposable.Dispose()
        {
            if (m_pointAttributes != null)
                ((IDisposable)m_pointAttributes).Dispose();
            ResetHighlightAttributes();
        }

        void
            IPersistable.Serialize(bool saving, IPersistBase persist)
        {
            // Only the SavedMask bits are written, so Ignored, Hovered, Pending and UrlFlag are
            // not saved. On load the read value replaces all flags, which also clears those
            // runtime bits.
            HighlightFlags flags = (HighlightFlags)persist.Serialize("Flags", (Enum)(m_flags & HighlightFlags.SavedMask), (Enum)HighlightFlags.DefaultFlags);
            if (!saving)
                m_flags = flags;
            // Speed and PointAttributes take the returned value in both directions, so saving
            // hands back the same values.
            m_speed = (HighlightSpeed)persist.Serialize("Speed", (Enum)m_speed, (Enum)HighlightSpeed.Normal);
            m_pointAttributes = (PointAttributes)persist.Serialize("PointAttributes", m_pointAttributes, null, ObjFlags.None);
        }

        void
            IRequiresAmbient.SetAmbient(IAmbient ambient)
        {
            m_ambient = ambient as Chart;
        }

        void
            IHighlightManager.HighlightItem(object item, HighlightEventArgs e)
        {
            SetHighlight(item, e, true);
        }

        /// <summary>
        /// Any move ends the Hovered state and restarts the hover count. While highlighting, the
        /// new point is hit-tested: a different resolver either clears the highlight or, for
        /// Immediate mode, switches to it at once. A miss clears the highlight.
        /// </summary>
        void
            IHighlightManager.OnMouseMove(int x, int y, IHighlightSource source)
        {
            if ((m_flags & HighlightFlags.Active) == 0)
                return;

            bool changed = false;
            if ((m_flags & HighlightFlags.Hovered) != 0) {
                m_flags &= ~HighlightFlags.Hovered;
                changed = true;
            }

            m_hoverTime = 0;

            if (IsHighlighting) {
                HighlightEventArgs hlea = new HighlightEventArgs();
                if (source.IsHighlight(m_ambient, new Point(x, y), hlea)) {
                    if (!m_resolver.Equals(hlea.Resolver)) {
                        if ((hlea.Mode & HighlightModes.Immediate) == 0) {
                            SetHighlight(source, false);
                            changed = true;
                        }
                        else
                            SetHighlight(source, hlea, false);
                    }
                }
                else {
                    SetHighlight(source, false);
                    changed = true;
                }
            }

            // ResetMouse is called only when the state changed, so the source re-arms hover
            // tracking for the next delay.
            if (changed)
                source.ResetMouse();
        }

        /// <summary>
        /// Each hover tick increments m_hoverTime until it reaches the integer value of Speed.
        /// Earlier ticks just re-arm the mouse, so a higher Speed value means more ticks before
        /// highlighting.
        /// </summary>
        void
            IHighlightManager.OnMouseHover(object controlS, IHighlightSource source)
        {
            if ((m_flags & HighlightFlags.Active) == 0)
                return;

            Chart chart = m_ambient;
            // No highlighting while the chart holds mouse capture, for example during a drag.
            if (chart.Capture)
                return;

            if (++m_hoverTime < (int)m_speed) {
                source.ResetMouse();
                return;
            }

            // The first hover that passes the delay while input is ignored only ends the ignore
            // state and marks Hovered, without highlighting.
            if ((m_flags & HighlightFlags.Ignored) != 0) {
                m_flags &= ~HighlightFlags.Ignored;
                m_flags |= HighlightFlags.Hovered;
                return;
            }

            var c = (Control)controlS;
            // Control.MousePosition is in screen coordinates; converting it to the control's
            // client space matches what IsHighlight expects.
            Point screenPos = c.PointToClient(Control.MousePosition);
            HighlightEventArgs hlea = new HighlightEventArgs();
            if (!source.IsHighlight(chart, screenPos, hlea)) {
                SetHighlight(source, false);
                source.ResetMouse();
                return;
            }
            SetHighlight(source, hlea, false);
        }

        void
            IHighlightManager.OnMouseLeave(IHighlightSource source)
        {
            if ((m_flags & HighlightFlags.Active) == 0)
                return;
            m_hoverTime = 0;
            SetHighlight(source, false);
        }

        /// <summary>
        /// Acts only while input is ignored: the first entered source is remembered, and entering
        /// any other source ends the ignore state.
        /// </summary>
        void
            IHighlightManager.OnMouseEnter(IHighlightSource source)
        {
            if ((m_flags & HighlightFlags.Ignored) == 0)
                return;
            if (m_focusSource == null) {
                m_focusSource = source;
                return;
            }
            if (m_focusSource != source) {
                m_flags &= ~HighlightFlags.Ignored;
                m_focusSource = null;
            }
        }

        IHighlightResolver
            IHighlightManager.Resolver
        {
            get
            {
                return m_resolver;
            }
        }

        HighlightState
            IHighlightManager.GetState(HighlightType type, object index)
        {
            // Without a resolver every element reports Normal, and CanHighlight below reports No.
            return m_resolver == null ? HighlightState.Normal : m_resolver.GetState(type, index);
        }

        Highlightable
            IHighlightManager.CanHighlight(HighlightType type, object index)
        {
            return m_resolver == null ? Highlightable.No : m_resolver.CanHighlight(type, index);
        }

        HighlightModes
            IHighlightManager.Mode
        {
            get
            {
                return m_mode;
            }
        }

        /// <summary>
        /// Called for each element being drawn. The gallery's Highlight attributes are fetched
        /// again when the element's gallery or the mode differs from the stored one. They are
        /// applied first, and the own PointAttributes are applied after them.
        /// </summary>
        void
            IHighlightManager.ApplyHighlight(AttributesBase a)
        {
            if (m_affectedGallery != a.gallery || m_lastMode != m_mode) {
                m_lastMode = m_mode;
                m_affectedGallery = a.gallery;
                ResetHighlightAttributes();
                m_highlightAttributes = (PointAttributes)a.galleryType.GetAttr(a.galleryIndex, GalleryAttribute.Highlight, this, null);
            }
            if (m_highlightAttributes != null)
                m_highlightAttributes.Apply(a);
            if (m_pointAttributes != null)
                m_pointAttributes.Apply(a);
        }

        /// <summary>
        /// Suppresses hover highlighting for the source until it is re-entered or a later hover
        /// passes the delay; ResetMouse restarts its hover tracking.
        /// </summary>
        void
            IHighlightManager.Ignore(IHighlightSource source)
        {
            m_flags |= HighlightFlags.Ignored;
            m_focusSource = source;
            if (source != null)
                source.ResetMouse();
        }

        IUIObject
            IHighlightManager.GetUIObject(HighlightEventArgs e)
        {
            return null;
        }

        /// <summary>
        /// Reference-counted suspension. For example, Lock(1) from 0 clears Active and returns 1; a
        /// later Lock(-1) returns 0 and turns Active back on only if Enabled2 is set.
        /// </summary>
        int
            IHighlightManager.Lock(int locking)
        {
            if (m_globalLocking == 0 && locking > 0)
                m_flags &= ~HighlightFlags.Active;
            m_globalLocking += locking;
            if (m_globalLocking == 0 && locking < 0) {
                if ((m_flags & HighlightFlags.Enabled2) != 0)
                    m_flags |= HighlightFlags.Active;
                else
                    m_flags &= ~HighlightFlags.Active;
            }
            return m_globalLocking;
        }

        void
            IHighlightManager.GenerateEvent(HighlightEvent e, IUIObject uiObj)
        {
            // Url is the only event handled; it is forwarded to the chart with the clicked UI
            // object.
            switch (e) {
            case HighlightEvent.Url:
                m_ambient.OnProcessUrl(uiObj);
                break;
            }
        }

        /// <summary>
        /// The interface event and the internal Highlighted event both add to the same m_highlight
        /// delegate.
        /// </summary>
        event HighlightEventHandler IHighlightManager.Highlighted {
            add {
                m_highlight += value;
            }
            remove {
                m_highlight -= value;
            }
        }

        /// <summary>
        /// Seeds the args with the current resolver so that the object's IsHighlight can compare
        /// with it or replace it. A highlight is shown only when the object reports a hit and
        /// leaves a non-null resolver.
        /// </summary>
        void
            IHighlightManager.ShowHighlightedObject(IHitTestElement test, MouseButtons mb)
        {
            IHighlightObject ho = test as IHighlightObject;
            if (ho != null) {
                HighlightEventArgs e = new HighlightEventArgs();
                e.Resolver = m_resolver;
                e.MouseButton = mb;
                if (ho.IsHighlight(m_ambient, test.ContextData, e) && e.Resolver != null) {
                    SetHighlight(null, e, true);
                    return;
                }
            }
        }

        void
            IHighlightManager.ClearHighlight(object sender)
        {
            SetHighlight(sender, false);
        }

        internal event HighlightEventHandler Highlighted {
            // The Synchronized accessors lock on this instance, unlike the interface event
            // accessors.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                m_highlight += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                m_highlight -= value;
            }
        }

        internal event HighlightingEventHandler Highlighting {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                m_highlighting += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                m_highlighting -= value;
            }
        }

        internal bool
            IsHighlighting => (m_mode & HighlightModes.On) != 0;

        /// <summary>
        /// Raises Highlighting first and then Highlighted, and returns the resolver that the
        /// Highlighting handlers leave in their args. With no resolver, the handlers get synthetic
        /// left-button mouse args; otherwise the resolver builds the args.
        /// </summary>
        IHighlightResolver
            OnHighlighting(object source, HighlightEventArgs hlea, IHighlightResolver resolver)
        {
            if (m_highlighting != null) {
                HighlightingEventArgs ee;
                if (resolver == null) {
                    var e = new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0);
                    ee = new HighlightingEventArgs(e, null);
                }
                else {
                    ee = resolver.GetHighlightingEventArgs();
                    ee.Resolver = resolver;
                }
                m_highlighting(source, ee);
                if (ee.Resolver != resolver)
                    resolver = ee.Resolver;
            }
            if (m_highlight != null)
                m_highlight(source, hlea);
            return resolver;
        }

        /// <summary>
        /// With Highlighted listeners and an active highlight, an immediate request for the same
        /// resolver is skipped. Otherwise a Transition event carrying the previous resolver is
        /// raised first. hlea.Resolver is dereferenced below, so callers pass args with a resolver.
        /// </summary>
        void
            SetHighlight(object source, HighlightEventArgs hlea, bool immediate)
        {
            if (m_highlight != null && IsHighlighting) {
                if (immediate && m_resolver.Equals(hlea.Resolver))
                    return;
                m_mode = (HighlightModes)((int)m_flags & 7);
                HighlightEventArgs e = new HighlightEventArgs(HighlightModes.Transition);
                e.Resolver = m_resolver;
                m_resolver = hlea.Resolver;
                m_resolver = OnHighlighting(source, e, m_resolver);
            }

            bool pending = (m_flags & HighlightFlags.Pending) != 0;
            // Pending records whether the resolver can highlight series. When that answer changes,
            // the stored gallery attributes are dropped so the next ApplyHighlight fetches them
            // again.
            bool affected_series = hlea.Resolver.CanHighlight(HighlightType.Series, new SeriesPointInfo()) != Highlightable.No;
            if (affected_series != pending)
                ResetHighlightAttributes();
            if (affected_series)
                m_flags |= HighlightFlags.Pending;
            else
                m_flags &= ~HighlightFlags.Pending;

            // Example: with DefaultFlags (0x0902) the flag part is 0x0902 & 7 = 2, so the mode
            // becomes hlea.Mode | On | 2. The mode is written back into hlea so listeners see it.
            m_mode = hlea.Mode | HighlightModes.On;
            m_resolver = hlea.Resolver;
            m_mode |= (HighlightModes)((int)m_flags & 7);
            hlea.Mode = m_mode;
            m_resolver = OnHighlighting(source, hlea, m_resolver);
        }

        /// <summary>
        /// When the current resolver consumes the key, the same resolver is re-applied in Immediate
        /// mode so the display follows the change.
        /// </summary>
        internal void
            HandleKey(bool down, KeyEventArgs kea, IHighlightSource source)
        {
            if (m_resolver != null && m_resolver.OnKey(down, kea)) {
                HighlightEventArgs e = new HighlightEventArgs(HighlightModes.Immediate);
                e.Resolver = m_resolver;
                SetHighlight(source, e, false);
            }
        }

        /// <summary>
        /// Replaces the three low mode bits with the current Dimmed2 and UrlFlag bits and
        /// broadcasts a GlobalChange while keeping the resolver.
        /// </summary>
        internal void
            RefreshModes()
        {
            m_mode = (HighlightModes)((int)m_mode & ~7);
            m_mode |= (HighlightModes)((int)m_flags & 7);
            OnHighlighting(null, new HighlightEventArgs(m_mode | HighlightModes.GlobalChange), m_resolver);
        }

        internal bool Url {
            get {
                return (m_flags & HighlightFlags.UrlFlag) != 0;
            }
            set {
                if (value)
                    m_flags |= HighlightFlags.UrlFlag;
                else
                    m_flags &= ~HighlightFlags.UrlFlag;
                // Unlike Dimmed, changing Url immediately notifies listeners through RefreshModes.
                RefreshModes();
            }
        }

        /// <summary>
        /// An explicit removal first undoes all outstanding locks, which restores Active from
        /// Enabled2. Mouse leave passes false, so a locked programmatic highlight survives. The
        /// highlight ends with a None event carrying a null resolver.
        /// </summary>
        void
            SetHighlight(object sender, bool removeHighlighting)
        {
            if (removeHighlighting && m_globalLocking != 0)
                ((IHighlightManager)this).Lock(-m_globalLocking);
            if (!IsHighlighting || (m_flags & HighlightFlags.Active) == 0)
                return;
            m_mode = (HighlightModes)((int)m_flags & 7);
            if (m_highlight != null)
                OnHighlighting(sender, new HighlightEventArgs(HighlightModes.None), null);
            m_resolver = null;
        }

        /// <summary>
        /// This method returns the string that is displayed in the Property Grid next to
        /// this object and is language agnostic (i.e. it is english only).
        /// </summary>
        /// <returns>The string "Highlight Attributes"</returns>
        public override string
            ToString()
        {
            return "Highlight Attributes";
        }

        // public interface

        /// <summary>
        /// Specifies if highlight is enabled for all elements of the Chart.
        /// </summary>
        [EldevexDescription("HighlightAttributes.Enabled"), NotifyParentProperty(true)]
        [DefaultValue(true)]
        public bool Enabled {
            get
            {
                return (m_flags & HighlightFlags.Enabled2) != 0;
            }
            set
            {
                // Active is changed only while unlocked; otherwise the last Lock(-n) that brings
                // the count to 0 derives Active from Enabled2.
                if (value) {
                    m_flags |= HighlightFlags.Enabled2;
                    if (m_globalLocking == 0)
                        m_flags |= HighlightFlags.Active;
                }
                else {
                    m_flags &= ~HighlightFlags.Enabled2;
                    if (m_globalLocking == 0)
                        m_flags &= ~HighlightFlags.Active;
                }
            }
        }

        /// <summary>
        /// Specifies if the unselected Chart elements should be dimmed.
        /// </summary>
        [NotifyParentProperty(true), EldevexDescription("HighlightAttributes.Dimmed")]
        [DefaultValue(true)]
        public bool Dimmed {
            get
            {
                return (m_flags & HighlightFlags.Dimmed2) != 0;
            }
            set
            {
                if (value)
                    m_flags |= HighlightFlags.Dimmed2;
                else
                    m_flags &= ~HighlightFlags.Dimmed2;
            }
        }

        /// <summary>
        /// Specifies if highlighted Chart elements should **not** use the PointAttributes defined in the
        /// corresponding Gallery's Highlight.
        /// </summary>
        [NotifyParentProperty(true), DefaultValue(false)]
        [EldevexDescription("HighlightAttributes.IgnorePointAttributes")]
        public bool IgnorePointAttributes {
            get
            {
                return (m_flags & HighlightFlags.IgnorePointAttributesFlag) != 0;
            }
            set
            {
                if (value)
                    m_flags |= HighlightFlags.IgnorePointAttributesFlag;
                else
                    m_flags &= ~HighlightFlags.IgnorePointAttributesFlag;
            }
        }

        /// <summary>
        /// Specifies the delay before highlighting becomes effectve.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue(HighlightSpeed.Normal)]
        [EldevexDescription("HighlightAttributes.Speed")]
        public HighlightSpeed Speed {
            get
            {
                return m_speed;
            }
            set
            {
                m_speed = value;
            }
        }

        /// <summary>
        /// The PointAttributes applied to the Chart elements when highlighted.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public PointAttributes
            PointAttributes {
            get {
                // Created on first access, so serialization and ApplyHighlight see null until code
                // reads this property.
                if (m_pointAttributes == null)
                    m_pointAttributes = new PointAttributes();
                return m_pointAttributes;
            }
        }

        /// <summary>
        /// Highlights the specified item.
        /// </summary>
        /// <param name="item">PointAttributes or IHitTestElement to highlight.</param>
        public void
            HighlightItem(object item)
        {
            // Clearing first also unlocks, so each call starts from an unlocked state. Only items
            // that implement IHitTestElement proceed, and a PointAttributes among them is wrapped
            // as a UI object for its series and point.
            ClearHighlight(null);
            IHitTestElement ie = item as IHitTestElement;
            if (ie == null)
                return;
            PointAttributes pa = item as PointAttributes;
            if (pa != null)
                ie = new SeriesPointUIObject(m_ambient, pa.Series, pa.Point, true, false);
            ((IHighlightManager)this).ShowHighlightedObject(ie, MouseButtons.Left);
            ((IHighlightManager)this).Lock(1);
        }

        /// <summary>
        /// Clears highlight.
        /// </summary>
        /// <param name="sender">Used to generate HighlightingEvent</param>
        public void
            ClearHighlight(object sender)
        {
            SetHighlight(sender, true);
        }

        /// <summary>
        /// Low bits 0x2 and 0x4 double as mode bits through the "&amp; 7" masks; the bits from
        /// 0x100 up are runtime state or settings kept only in m_flags.
        /// </summary>
        [Flags]
        enum HighlightFlags
        {
            Dimmed2 = 0x0002,
            UrlFlag = 0x0004,
            Active = 0x0100,
            Ignored = 0x0200,
            Hovered = 0x0400,
            Enabled2 = 0x0800,
            Pending = 0x1000,
            IgnorePointAttributesFlag = 0x2000,

            /// <summary>
            /// Bits that are persisted; Ignored, Hovered, Pending and UrlFlag are left out.
            /// </summary>
            SavedMask = Dimmed2 | Active | Enabled2 | IgnorePointAttributesFlag,

            DefaultFlags = Dimmed2 | Active | Enabled2,
        };
#pragma warning restore 1591
    }
}
