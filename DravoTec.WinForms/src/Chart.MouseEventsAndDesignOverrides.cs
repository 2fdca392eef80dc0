/*
 * Chart exposes its hit-test, tip, URL and user-edit events through custom accessors that store
 * handlers in private delegate fields, and the matching On methods invoke those fields only while
 * AllowEvents is true. Disposal releases chart resources and detaches the BackColorChanged handler
 * from the parent control. Font changes and Refresh queue a repaint with a specific flag before
 * any drawing happens. Several inherited Control properties are hidden from the designer and
 * property grid, and most of their setters throw with a pointer to the chart's own property.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.Serialization;
using DravoTec.WinForms.Adornments;

namespace DravoTec.WinForms
{
  public partial class Chart : Control, ISerializable, IDeserializationCallback, DravoTec.WinForms.Internal.IFrameClient, DravoTec.WinForms.Internal.IAdornmentHost, DravoTec.WinForms.Internal.IContainerX, DravoTec.WinForms.Internal.IDualData, DravoTec.WinForms.Internal.IDataAmbient, DravoTec.WinForms.Internal.IPaintDCHost, DravoTec.WinForms.Internal.IPersistable, ISupportInitialize, IChartConfig
  {
    #region Persistent methods

    /// <summary>
    /// The context is cast with "as", so a context that is not an IUIObject reaches the dialog as
    /// null. The "UI.PropertyFrame" resource set is loaded on each call, and the dialog's result is
    /// returned unchanged.
    /// </summary>
    public bool ShowPropertiesDialog(object context, int pageNumber)
    {
      return DravoTec.WinForms.Internal.UI.PropertiesDialog.ShowSettings(canvas, this, context as DravoTec.WinForms.Internal.IUIObject, pageNumber, LoadResourceSet("UI.PropertyFrame", typeof(DravoTec.WinForms.Internal.UI.ResourceSetOptimized)));
    }

    /// <summary>
    /// Managed resources are released only when disposing is true, but the parent handler is
    /// detached on both paths. Clearing parentControl keeps a second Dispose call from
    /// unsubscribing again. The base call comes last so the control is still valid while cleanup
    /// runs.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
        DisposeResources();
      if (parentControl != null)
      {
        parentControl.BackColorChanged -= backColorChangedHandler;
        parentControl = null;
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// The base call raises FontChanged first. The repaint flag then asks for titles to be measured
    /// again, since their size depends on the font.
    /// </summary>
    protected override void OnFontChanged(EventArgs e)
    {
      base.OnFontChanged(e);
      RepaintFor(Internal.RepaintFlags.RepaintTitlesMeasure);
    }

    /// <summary>
    /// This hides the non-virtual Control.Focus, so it applies only when called through a Chart
    /// reference. A SecurityException is swallowed and reported as false, the same result as an
    /// ordinary failure to take focus.
    /// </summary>
    public new bool Focus()
    {
      try
      {
        return base.Focus();
      }
      catch (System.Security.SecurityException)
      {
      }
      return false;
    }

    /// <summary>
    /// The repaint flag is set before base.Refresh, which invalidates and redraws at once, so that
    /// redraw already sees the flag.
    /// </summary>
    public override void Refresh()
    {
      RepaintFor(Internal.RepaintFlags.RePaintAfterUpdate);
      base.Refresh();
    }
    #endregion

    #region Events

    /// <summary>
    /// MethodImplOptions.Synchronized makes each accessor lock the chart instance, so concurrent
    /// subscribes and unsubscribes on one chart cannot lose a handler.
    /// </summary>
    public event ProcessUrlEventHandler ProcessUrl
    {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      add { processUrlHandler += value; }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      remove { processUrlHandler -= value; }
    }

    public event HitTestEventHandler MouseClick
    {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      add { hitTestHandler += value; }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      remove { hitTestHandler -= value; }
    }

    /// <summary>
    /// Handlers for MouseDoubleClick are kept in hitTestSeriesHandler, and OnMouseDoubleClick
    /// invokes that same field. The other mouse events pair their fields with their On methods in
    /// the same way.
    /// </summary>
    public event HitTestEventHandler MouseDoubleClick
    {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      add { hitTestSeriesHandler += value; }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      remove { hitTestSeriesHandler -= value; }
    }

    public event HitTestEventHandler MouseDown
    {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      add { hitTestPointHandler += value; }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      remove { hitTestPointHandler -= value; }
    }

    public event HitTestEventHandler MouseUp
    {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      add { hitTestAxisHandler += value; }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      remove { hitTestAxisHandler -= value; }
    }

    public event HitTestEventHandler MouseMove
    {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      add { hitTestLegendHandler += value; }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      remove { hitTestLegendHandler -= value; }
    }

    public event GetTipEventHandler GetTip
    {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      add { getTipHandler += value; }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      remove { getTipHandler -= value; }
    }

    public event PointLabelEventHandler DataChangedByUser
    {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      add { dataChangedByUserHandler += value; }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      remove { dataChangedByUserHandler -= value; }
    }

    /// <summary>
    /// Handlers are stored on highlightAttributes rather than on the chart, and these accessors
    /// take no lock.
    /// </summary>
    public event HighlightingEventHandler Highlighting
    {
      add { highlightAttributes.Highlighting += value; }
      remove { highlightAttributes.Highlighting -= value; }
    }

    #endregion

    private static object syncLock = new object();

    /// <summary>
    /// A holder of public fields with no behavior of its own.
    /// </summary>
    private class ChartCollections
    {
      public DravoTec.WinForms.Internal.MultiFlag Flags;
      public SeriesAttributesCollection SeriesAttributes;
      public PointAttributesCollection PointAttributes;
      public DravoTec.WinForms.Internal.ILabelCollection PrimaryLabels;
      public DravoTec.WinForms.Internal.ILabelCollection SecondaryLabels;
    }

    #region Internal methods

    /// <summary>
    /// Every On method in this region follows the same rule: no handler runs while AllowEvents is
    /// false, and a missing subscriber is skipped without error. The UI object is wrapped in new
    /// event args on each call.
    /// </summary>
    protected internal void OnProcessUrl(Internal.IUIObject uiObject)
    {
      if (processUrlHandler != null && AllowEvents)
        processUrlHandler.Invoke(this, new ProcessUrlEventArgs(uiObject));
    }

    protected internal void OnMouseClick(DravoTec.WinForms.HitTestEventArgs args)
    {
      if (hitTestHandler != null && AllowEvents)
        hitTestHandler.Invoke(this, args);
    }

    /// <summary>
    /// This raises the handlers that the MouseDoubleClick event stored.
    /// </summary>
    protected internal void OnMouseDoubleClick(DravoTec.WinForms.HitTestEventArgs args)
    {
      if (hitTestSeriesHandler != null && AllowEvents)
        hitTestSeriesHandler.Invoke(this, args);
    }

    protected internal void OnMouseDown(DravoTec.WinForms.HitTestEventArgs args)
    {
      if (hitTestPointHandler != null && AllowEvents)
        hitTestPointHandler.Invoke(this, args);
    }

    protected internal void OnMouseUp(DravoTec.WinForms.HitTestEventArgs args)
    {
      if (hitTestAxisHandler != null && AllowEvents)
        hitTestAxisHandler.Invoke(this, args);
    }

    protected internal void OnMouseMove(DravoTec.WinForms.HitTestEventArgs args)
    {
      if (hitTestLegendHandler != null && AllowEvents)
        hitTestLegendHandler.Invoke(this, args);
    }

    protected internal void OnDataChangedByUser(PointLabelEventArgs e)
    {
      if (dataChangedByUserHandler != null && AllowEvents)
        dataChangedByUserHandler.Invoke(this, e);
    }

    protected internal void OnGetTip(GetTipEventArgs e)
    {
      if (getTipHandler != null && AllowEvents)
        getTipHandler.Invoke(this, e);
    }

    #endregion

    #region All what needs to be overriden, for design-time only

    /// <summary>
    /// The getter always returns null and the setter always throws. The attributes keep the
    /// property out of the grid, IntelliSense and generated designer code, so the designer never
    /// calls the throwing setter.
    /// </summary>
    [Bindable(false), Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override string Text
    {
      get { return null; }
      set { throw new NotSupportedException("Use Titles property instead."); }
    }

    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override Image BackgroundImage
    {
      get { return null; }
      set { throw new NotSupportedException("Use Background property to set an ImageBackground object."); }
    }

    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override ImageLayout BackgroundImageLayout
    {
      get { return ImageLayout.None; }
      set { throw new NotSupportedException("Use Background property to set an ImageBackground object."); }
    }

    /// <summary>
    /// The getter always reports true and the setter discards its value without throwing.
    /// </summary>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override bool AutoSize
    {
      get { return true; }
      set { }
    }

    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override ContextMenuStrip ContextMenuStrip
    {
      get { return null; }
      set { throw new NotSupportedException("Use Commands property instead."); }
    }

    #endregion
  }
}
