/*
 * Holds the highlight settings for a chart legend and forwards mouse events and programmatic
 * highlight requests to the ambient highlight manager. All state lives in one flags field: the
 * enable, immediate, URL and clickable bits, with the manager's highlight mode copied into its low
 * three bits. SetAmbient must run before any handler, because it supplies the manager that the
 * handlers call. Update keeps the target's HandleHighlight subscribed to the manager's Highlighted
 * event only while the control is visible and Immediate is set.
 */
namespace DravoTec.WinForms {
  using System;
  using System.Drawing;
  using System.Windows.Forms;

  using DravoTec.WinForms.Adornments;
  using DravoTec.WinForms.Internal;
  using DravoTec.WinForms.Internal.Highlight;


  /// <summary>
  /// The HighlightLegendAttributes class encapsulates highlight behavior substructure
  /// of the Legend element of Chart.
  /// </summary>
  public class HighlightLegendAttributes : IPersistable, IRequiresAmbient {
    [Flags()]
    internal enum HighlightLegendFlags {
      Clickable     = 0x20,
      Enabled3      = 0x100,
      Immediate     = 0x200,
      HasUrl        = 0x400,

      /// <summary>
      /// DefaultStates is Enabled3 | Immediate | HasUrl; Clickable is outside it.
      /// </summary>
      DefaultStates = 0x700,
      /// <summary>
      /// Only these bits are persisted, so Clickable and the mode bits are not saved.
      /// </summary>
      AllStates     = HighlightLegendFlags.DefaultStates
    }
    private HighlightLegendFlags flags;
    private HighlightOwner target;
    IAmbient      ambient;
    IHighlightManager manager;
    private HighlightEventHandler highlightEventHandler;
    private bool          controlVisible;
    private Control       control;


    /// <summary>
    /// Initializes a new instance of the <see cref="DravoTec.WinForms.HighlightLegendAttributes"/> class.
    /// </summary>
    public HighlightLegendAttributes() {
    }

    internal HighlightLegendAttributes(HighlightOwner _target) {
      Init();
      target = _target;
    }
  
    void IPersistable.Serialize(bool saving, IPersistBase pb) {
      this.SerializeFlags(pb);
    }
    
    internal HighlightOwner Target {
      get { return target; }
      set { target = value; }
    }

    /// <summary>
    /// The manager has to be taken from the ambient before Update, since Update subscribes only
    /// when a manager exists.
    /// </summary>
    void IRequiresAmbient.SetAmbient(IAmbient _ambient) {
      ambient = _ambient;
      manager = ambient.HighlightManager;
      SetHighlightMode(manager.Mode);
      Update();
    }

    internal IAmbient Ambient {
      get { return this.ambient; }
    }

    internal void SerializeFlags(IPersistBase pb) {
      // Stores only the AllStates bits and reads them back with DefaultStates as the default, so
      // loading drops the mode bits until SetHighlightMode runs again.
      flags = (HighlightLegendFlags) pb.Serialize("Flags", flags & HighlightLegendFlags.AllStates, HighlightLegendFlags.DefaultStates);
    }

    private void Init() {
      this.flags = HighlightLegendAttributes.HighlightLegendFlags.DefaultStates;
    }

    /// <summary>
    ///	Gets or sets value indicating whether the highlighting is enabled for this element.
    /// </summary>
    public bool Enabled {
      get { return (flags & HighlightLegendFlags.Enabled3) != 0; }

      // Enabled and Immediate are switched together, and Update then adds or removes the
      // Highlighted subscription to match.
      set {
        if (value)
          flags |= (HighlightLegendFlags.Enabled3 | HighlightLegendFlags.Immediate);
        else
          flags &= ~(HighlightLegendFlags.Enabled3 | HighlightLegendFlags.Immediate);

        Update();
      }
    }

    internal Control Control {
      get { return control; }
      // A null control leaves the last recorded visibility and the subscription unchanged.
      set {
        control = value;
        if (control != null) {
          controlVisible = control.Visible;
          Update();
        }
      }
    }

    internal IHighlightManager HighlightManager {
      get { return this.manager; }
    }

    internal void HandleMouseMove(MouseEventArgs ea, IHighlightSource hitElement) {
      if ((flags & HighlightLegendFlags.Enabled3) != 0) manager.OnMouseMove(ea.X, ea.Y, hitElement);

      // The cursor changes only when both Clickable and HasUrl are set: Hand over an item that has
      // a resolvable URL, Arrow elsewhere.
      if ((flags & (HighlightLegendFlags.Clickable | HighlightLegendFlags.HasUrl)) == (HighlightLegendFlags.Clickable | HighlightLegendFlags.HasUrl))
        control.Cursor = (this.HitIndex(ea.X, ea.Y, hitElement) == null)? Cursors.Arrow: Cursors.Hand;
    }

    internal void HandleMouseLeave(IHighlightSource hitElement) {
      if ((flags & HighlightLegendFlags.Enabled3) != 0) manager.OnMouseLeave(hitElement);
    }

    internal void HandleMouseEnter(IHighlightSource hitElement) {
      if ((flags & HighlightLegendFlags.Enabled3) != 0) manager.OnMouseEnter(hitElement);
    }


    internal void HandleMouseHover(IHighlightSource hitElement) {
      if ((flags & HighlightLegendFlags.Enabled3) != 0) manager.OnMouseHover(control, hitElement);
    }

    internal void HandleClick(MouseEventArgs ea, IHighlightSource hitElement) {
      // A click raises the Url event only for an item that HitIndex accepts, so items without a
      // final URL are ignored.
      if ((flags & (HighlightLegendFlags.Clickable | HighlightLegendFlags.HasUrl)) == (HighlightLegendFlags.Clickable | HighlightLegendFlags.HasUrl)) {
        IUIObject hitIndex = this.HitIndex(ea.X, ea.Y, hitElement);
        if (hitIndex != null) this.manager.GenerateEvent(HighlightEvent.Url, hitIndex);
      }
    }

    internal void SetControlVisibility(bool enabled) {
      this.controlVisible = enabled;
      Update();
    }

    internal void SetHighlightMode(HighlightModes mode) {
      // Clears the low three bits and stores the mode's low three bits there, leaving the other
      // flags intact; for example, flags 0x703 with mode value 5 become 0x700 and then 0x705.
      this.flags &= (HighlightLegendAttributes.HighlightLegendFlags)~0x7;
      this.flags = (HighlightLegendAttributes.HighlightLegendFlags)((int)this.flags | ((int)mode & 0x7));
    }

    
    /// <summary>
    /// Returns the UI object under the point only if it carries a link whose FinalUrl is non-null,
    /// otherwise null.
    /// </summary>
    private IUIObject HitIndex(int x, int y, IHighlightSource hitElement) {
      HighlightEventArgs ea = new HighlightEventArgs();
      ea.Mode = HighlightModes.Immediate;
      if (!hitElement.IsHighlight(null, new Point(x, y), ea)) return null;

      IUIObject uiObject = this.manager.GetUIObject(ea);
      if (uiObject != null) {
        ILink link = uiObject.GetValue(UIValue.Link) as ILink;
        if ((link == null) || (link.FinalUrl == null)) uiObject = null;
      }
      return uiObject;
    }

    private void Update() {
      // A non-null highlightEventHandler marks an active subscription, so the handler is never
      // attached twice and is removed once visibility or Immediate is lost.
      if (!controlVisible || ((flags & HighlightLegendFlags.Immediate) == 0)) {
        if (highlightEventHandler != null) {
          if (manager != null) manager.Highlighted -= highlightEventHandler;
          highlightEventHandler = null;
        }
      } else if ((highlightEventHandler == null) && (manager != null)) {
        highlightEventHandler = new HighlightEventHandler(target.HandleHighlight);
        manager.Highlighted += highlightEventHandler;
        // Reapplies the manager's current mode, because it may have changed while the handler was
        // detached.
        this.SetHighlightMode(manager.Mode);
      }
    }

    internal void HighlightSeriesPoint(Chart chart, int pie, int pointIndex) {
      if ((flags & HighlightLegendFlags.Enabled3) != 0) {
        HighlightEventArgs hea = new HighlightEventArgs(HighlightModes.On);
        // The resolver ties the highlight to one point of one pie, so the manager highlights that
        // data point rather than an item under the mouse.
        hea.Resolver = new SeriesPointResolver(chart, pie, pointIndex);
        hea.Mode = HighlightModes.Immediate;
        this.manager.HighlightItem(target, hea);
      }
    }

    internal void ClearHighlightItem() {
      if ((flags & HighlightLegendFlags.Enabled3) != 0) manager.ClearHighlight(target);
    }

    internal void LockHighlight(int pointIndex) {
      if ((flags & HighlightLegendFlags.Enabled3) != 0) manager.Lock(pointIndex);
    }
  }
}
