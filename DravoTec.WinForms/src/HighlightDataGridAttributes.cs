namespace DravoTec.WinForms {
  using System;
  using System.Drawing;

  using DravoTec.WinForms.Internal;


  /// <summary>
  /// The HighlightDataGridAttributes class encapsulates highlight behavior substructure
  /// of the DataGrid element of Chart.
  /// </summary>
  public sealed class HighlightDataGridAttributes: HighlightLegendAttributes, IPersistable {
    /// <summary>
    /// Kept apart from the base flags so the base's mode bits (0x1 to 0x7) can't collide with these
    /// values.
    /// </summary>
    [Flags()]
    internal enum HighlightDataGridFlags {
      Immediate2 = 0x01,
      DimText2   = 0x02,
    }
    private AmbientColor ambientColor;
    private AmbientColor ambientBorderColor;
    private AmbientColor ambientTextColor;
    private FontStyle    fontStyle;
    private HighlightDataGridFlags gridFlags;
    private DataGridHighlightStyle dataGridStyle;

    /// <summary>
    /// Initializes a new instance of the <see cref="DravoTec.WinForms.HighlightDataGridAttributes"/> class.
    /// </summary>
    public HighlightDataGridAttributes() {
      // The public constructor still needs colours and defaults; the base's public constructor
      // leaves its own flags at zero.
      Init();
    }

    internal HighlightDataGridAttributes(HighlightOwner _target):base(_target) { 
      Init();
    }

    private void Init() {
      this.gridFlags  = HighlightDataGridFlags.Immediate2;
      this.dataGridStyle = DataGridHighlightStyle.Marker;
      this.ambientTextColor   = new AmbientColor(ElementColor.ShadowText);
      this.ambientBorderColor = new AmbientColor(ElementColor.ShadowBorder);
      this.ambientColor       = new AmbientColor(ElementColor.Shadow);
    }

    /// <summary>
    /// Saves under its own keys after the base flags. The key names and defaults must stay stable
    /// so saved charts still load.
    /// </summary>
    void IPersistable.Serialize(bool saving, IPersistBase pb) {
      base.SerializeFlags(pb);

      this.gridFlags  = (HighlightDataGridFlags) pb.Serialize("GridFlags", this.gridFlags, HighlightDataGridFlags.Immediate2);
      this.dataGridStyle = (DataGridHighlightStyle) pb.Serialize("DataCells", this.dataGridStyle, DataGridHighlightStyle.Marker);

      ambientColor.Serialize("Color", pb);
      ambientBorderColor.Serialize("BorderColor", pb);
      ambientTextColor.Serialize("TextColor", pb);
      // Only FontStyle.Regular is treated as the default; any other style is written out.
      this.fontStyle = (FontStyle) pb.Serialize("FontStyle", this.fontStyle, FontStyle.Regular);
    }

    /// <summary>
    /// Gets or sets highlight color.
    /// </summary>
    public Color Color {
      // The value is resolved through the ambient, so an unset colour follows the chart's
      // ElementColor.Shadow.
      get { return ambientColor.Get(this.Ambient); }
      set { ambientColor.Set(value); }
    }

    /// <summary>
    /// Gets or sets highlight border color.
    /// </summary>
    public Color BorderColor {
      get { return this.ambientBorderColor.Get(this.Ambient); }
      set { this.ambientBorderColor.Set(value); }
    }

    /// <summary>
    /// Gets or sets highlight text color.
    /// </summary>
    public Color TextColor {
      get { return this.ambientTextColor.Get(this.Ambient); }
      set { this.ambientTextColor.Set(value); }
    }

    /// <summary>
    /// Gets or sets highlight text font style.
    /// </summary>
    public FontStyle FontStyle {
      get { return this.fontStyle; }
      set { this.fontStyle = value; }
    }

    /// <summary>
    /// Gets or sets value indicating whether to changes of the DataGrid column highlighting 
    /// are applied immediately or they will wait until the next Layout operation.
    /// </summary>
    public bool Immediate {
      get { return (this.gridFlags & HighlightDataGridFlags.Immediate2) != 0; }

      set {
        if (value) 
          this.gridFlags |= HighlightDataGridFlags.Immediate2;
        else
          this.gridFlags &= ~HighlightDataGridFlags.Immediate2;
      }
    }

    /// <summary>
    /// Gets or sets value indicating whether highlighting dims text of the DataGrid columns
    /// that are not highlighting.
    /// </summary>
    public bool DimText {
      get { return (this.gridFlags & HighlightDataGridFlags.DimText2) != 0; }
      
      set {
        if (value) 
          this.gridFlags |= HighlightDataGridFlags.DimText2;
        else
          this.gridFlags &= ~HighlightDataGridFlags.DimText2;
      }
    }

    /// <summary>
    /// Gets or sets how the highlight is used when highlighting the DataGrid columns.
    /// </summary>
    public DataGridHighlightStyle DataCells {
      get { return this.dataGridStyle;  }

      set { this.dataGridStyle = value; }
    }

    /// <summary>
    /// Allocates a new brush and pen on every call; the paint state owns them and frees them in
    /// Dispose.
    /// </summary>
    internal void ApplyPaintState(HighlightPaintState dp) {
      dp.brush     = new SolidBrush(this.Color);
      dp.pen       = new Pen(this.BorderColor);
      dp.textColor = this.TextColor;

      // A Transparent text colour is turned into Color.Empty so text keeps its normal colour. The
      // font style is applied only when the text colour is not Transparent.
      if (dp.textColor != Color.Transparent) {
        if (this.fontStyle != FontStyle.Regular) {
          // The derived font is flagged as owned so that only this new font is disposed, not the
          // caller's original.
          dp.font = new Font(dp.font, this.fontStyle);
          dp.ownsFont = true;
        }
      } else
        dp.textColor = Color.Empty;

      dp.dimText = this.DimText;
    }
  }
}
