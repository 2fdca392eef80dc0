/*
 * Builds and runs the general-settings page of a chart properties dialog. Its controls are created
 * lazily the first time the page becomes visible, filled from the chart by LoadConfigFromControl,
 * and written back only when ApplySettings is called. Bind must run first, because creation and
 * loading read the bound chart. The 3D angles live in the xAngle and yAngle fields: the two
 * up-down boxes and a drag on the sphere picture both update them, and CalcCenterPoint maps them
 * back to where the ball is painted.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;
using System.Globalization;

namespace DravoTec.WinForms.Internal.UI
{
  /// <summary>
  /// General settings.
  /// </summary>
  internal sealed class ChartOptionsPanel: EditorPageBase
  {
    ResourceSet resources;
    Chart m_Control;
    IAmbient ambient;
    GroupBox groupColors, groupEffects, group3D;
    Label lbStacked, lbBackColor, lbInsideColor, lbPalette, lbAxes, lbXAngle, lbYAngle;
    CommandComboBox cbAxes, cbStacked;
    CommandSelectorControl cbBackColor, cbInsideColor;
		CheckBox check3D, checkRotated, checkCluster,checkSmooth;
    ComboBox cbPalette;
    PictureBox pictureRotate;
    NumericUpDown udXAngle, udYAngle;
    /// <summary>
    /// Sphere radius in screen pixels, shared by the drag math in MouseMove and by CalcCenterPoint.
    /// </summary>
    int radius;
    /// <summary>
    /// Current 3D angles in signed form, mirrored by the up-down boxes; ApplySettings writes these
    /// fields rather than reading the boxes. diameter is the ball bitmap's height, which is also
    /// the width of one frame in it.
    /// </summary>
    int xAngle, yAngle, diameter;
    Bitmap bmp;
    /// <summary>
    /// Position of the ball's centre inside pictureRotate, recomputed whenever an angle changes.
    /// </summary>
    Point center;
    /// <summary>
    /// True only while a drag that began on the ball is in progress; MouseMove ignores movement
    /// otherwise.
    /// </summary>
    bool rotate;

    public ChartOptionsPanel(ResourceSet rm)
    {
      this.resources = rm;
      center= new Point();
    }

    public override void Bind(object control, IUIObject parent, PropertiesDialog dialog)
    {
      m_Control = (Chart)control;
      ambient = m_Control;
      Text = ambient.GetStringFromTable("General");
    }
    public override bool IsValid()
    {
      return true;
    }

    protected override void OnVisibleChanged(EventArgs ev) 
    {
      // Controls are built once: the first time the page is shown it has no children, and later
      // visibility changes find them already present.
      if(Visible && Controls.Count == 0)
        CreateComponent();
    }
    
    #region UI creation
    private void CreateComponent()
    {
			SuspendLayout();
      PropertyReader uib = new PropertyReader(resources, typeof(ChartOptionsPanel));

      CommandCollection commands = m_Control.Commands;
      cbAxes = PropertiesDialog.CreateCommandComboBox(uib, "cbAxes", commands, -1, 64, -1);
      lbAxes = PropertiesDialog.CreateLabel(uib, "lbAxes");
      cbStacked = PropertiesDialog.CreateCommandComboBox(uib, "cbStacked", commands, -1, 61, -1);
      lbStacked = PropertiesDialog.CreateLabel(uib, "lbStacked");
      checkCluster = PropertiesDialog.CreateCheckBox(uib, "checkCluster");
      check3D = PropertiesDialog.CreateCheckBox(uib, "check3D");
      checkRotated = PropertiesDialog.CreateCheckBox(uib, "checkRotated");
      lbInsideColor = PropertiesDialog.CreateLabel(uib, "lbInsideColor");
      cbBackColor = PropertiesDialog.CreateCommandView(uib, "cbBackColor", commands, 19, m_Control.BackColor.ToArgb());
      lbBackColor = PropertiesDialog.CreateLabel(uib, "lbBackColor");
      cbInsideColor = PropertiesDialog.CreateCommandView(uib, "cbInsideColor", commands, 19, m_Control.PlotAreaColor.ToArgb());
      lbPalette = PropertiesDialog.CreateLabel(uib, "lbPalette");
      cbPalette = PropertiesDialog.CreateComboBox(uib, "cbPalette");
      lbXAngle = PropertiesDialog.CreateLabel(uib, "lbXAngle");
      udXAngle = PropertiesDialog.CreateNumericUpDown(uib, "udXAngle");
      lbYAngle = PropertiesDialog.CreateLabel(uib, "lbYAngle");
      udYAngle = PropertiesDialog.CreateNumericUpDown(uib, "udYAngle");
      pictureRotate = PropertiesDialog.CreatePictureBox(uib, "pictureRotate");
      checkSmooth = PropertiesDialog.CreateCheckBox(uib, "checkSmooth");

      udXAngle.Increment = new Decimal(5);
      udXAngle.Maximum = new Decimal(90);
      udXAngle.Minimum = new Decimal(-90);
      udYAngle.Increment = new Decimal(5);
      udYAngle.Maximum = new Decimal(180);
      udYAngle.Minimum = new Decimal(-180);
      pictureRotate.Image= (Image)Chart.GetResourceObject("Rotate.png", true);
      ((Bitmap)pictureRotate.Image).MakeTransparent(Color.Magenta);
      bmp = (Bitmap)Chart.GetResourceObject("RotateBalls.png", true);
      bmp.MakeTransparent(Color.Magenta);
      // The ball bitmap holds square frames side by side, each as wide as the bitmap is tall; the
      // paint handler picks between them.
      diameter = bmp.Height;
      pictureRotate.SizeMode = PictureBoxSizeMode.StretchImage;
      // The radius is given in logical units and converted to screen pixels, so the drag geometry
      // matches the scaled display.
      radius= ScaleInfoBase.LogicalToScreen(55);
			groupEffects = PropertiesDialog.CreateGroupBox(uib, "groupEffects", new Control[]{cbAxes, lbAxes, cbStacked, lbStacked, checkSmooth});
			groupColors = PropertiesDialog.CreateGroupBox(uib, "groupColors", new Control[]{lbBackColor, cbBackColor, lbInsideColor, cbInsideColor, lbPalette, cbPalette});
			group3D = PropertiesDialog.CreateGroupBox(uib, "group3D", new Control[]{checkCluster, check3D, checkRotated, lbXAngle, udXAngle, lbYAngle, udYAngle, pictureRotate});
			cbPalette.DrawMode=DrawMode.OwnerDrawFixed;

			cbPalette.DrawItem+=new DrawItemEventHandler(cbPalette_DrawItem);
			udXAngle.ValueChanged+=new EventHandler(udXAngle_ValueChanged);
			// The value is also re-read when focus leaves the box, so the angle field and ball
			// follow the box at that point too.
			udXAngle.LostFocus+=new EventHandler(udXAngle_ValueChanged);
			udYAngle.ValueChanged+=new EventHandler(udYAngle_ValueChanged);
			udYAngle.LostFocus+=new EventHandler(udYAngle_ValueChanged);
			pictureRotate.MouseDown+=new MouseEventHandler(pictureRotate_MouseDown);
			pictureRotate.MouseUp+=new MouseEventHandler(pictureRotate_MouseUp);
			pictureRotate.MouseMove+=new MouseEventHandler(pictureRotate_MouseMove);
			pictureRotate.Paint+=new PaintEventHandler(pictureRotate_Paint);
      // Only these two checkboxes change which rotation controls are enabled, so only they re-run
      // EnableControls.
      check3D.CheckedChanged+=new EventHandler(config_ValueChanged);
      checkRotated.CheckedChanged+=new EventHandler(config_ValueChanged);
			Controls.AddRange(new Control[]{groupColors, groupEffects, group3D});
      Size = new Size(376, 222);
      TabIndex = 0;

      // Loading runs after the handlers are attached, so setting values here can already fire
      // them; the explicit CalcCenterPoint and EnableControls calls cover values that raise no
      // event.
      LoadConfigFromControl();
			this.ResumeLayout(false);
    }

    /// <summary>
    /// Needs the controls made by CreateComponent. The combo indexes are cast straight to the
    /// Stacked and AxesStyle enums, so item order must follow enum order. Palette, back colour,
    /// plot-area colour and antialiasing are written only when there is a selection (index or id
    /// not -1, checkbox not indeterminate); otherwise the chart keeps its value.
    /// </summary>
    public override void ApplySettings()
    {
      bool enable3D = check3D.Checked;
      Stacked stack = (Stacked)cbStacked.SelectedIndex;

      if (stack != m_Control.AllSeries.Stacked)
        m_Control.AllSeries.Stacked = stack;
      m_Control.AxesStyle= (AxesStyle)cbAxes.SelectedIndex;
      Attributes3D view3D = m_Control.View3D;
      view3D.Cluster = checkCluster.Checked;
      // Angles come from the fields, which track both the up-down boxes and the ball drag.
      view3D.AngleX = xAngle;
      view3D.AngleY = yAngle;
      view3D.Rotated = checkRotated.Checked;
      view3D.Enabled = enable3D;
      if (checkSmooth.CheckState != CheckState.Indeterminate)
        m_Control.Antialiasing= checkSmooth.Checked;
      if (cbPalette.SelectedIndex != -1)
        m_Control.Palette= ((IContainerX)m_Control).PaletteNames[cbPalette.SelectedIndex];
      int backColor = cbBackColor.SelectedId();
      if (backColor != -1)
        m_Control.BackColor= ambient.GetPaletteColor(backColor);
      int paletteColor = cbInsideColor.SelectedId();
      if (paletteColor != -1)
        m_Control.PlotAreaColor= ambient.GetPaletteColor(paletteColor);

      m_Control.RepaintFor((RepaintFlags)0x1F0020);
    }

    private void LoadConfigFromControl() 
    {
			// Clustering can only be toggled when the series type neither forces nor forbids it.
			this.checkCluster.Enabled = (m_Control.AllSeries.TypeProp & (GalleryProp.MustCluster | GalleryProp.NoCluster)) == 0;
  		Attributes3D view3D = m_Control.View3D;
			this.check3D.Checked = view3D.Enabled;
			this.checkCluster.Checked = view3D.Cluster;
			this.checkRotated.Checked = view3D.Rotated;
			this.xAngle = view3D.AngleX;
			this.yAngle = view3D.AngleY;
      this.cbStacked.SelectedIndex= (int)m_Control.AllSeries.Stacked;
      this.cbAxes.SelectedIndex = (int) m_Control.AxesStyle;
      this.checkSmooth.Checked = m_Control.Antialiasing;

      // Angles above 180 are turned into their negative equivalent for the signed up-down ranges;
      // for example, an AngleY of 350 becomes -10.
      if (this.xAngle > 180)
        this.xAngle -= 360;
      if (this.yAngle > 180)
        this.yAngle -= 360;
      this.udXAngle.Value = this.xAngle;
      this.udYAngle.Value = this.yAngle;
      // Called explicitly because assigning an unchanged up-down value raises no ValueChanged.
      this.CalcCenterPoint();
      ComboBox.ObjectCollection items= cbPalette.Items;
      string[] paletteNames = ((IContainerX)m_Control).PaletteNames;
      string currentPalette = m_Control.Palette;
      // Without palette names the combo is disabled, and its index stays -1, so ApplySettings
      // leaves the palette alone.
      if (paletteNames != null)
      {
        foreach (string paletteName in paletteNames)
        {
          // Only the text after the last dot is shown ('Group.Name' shows 'Name'), while the
          // current selection is matched on the full name.
          int pos = paletteName.LastIndexOf('.');
          string name = (pos>=0 ? paletteName.Substring(pos+1) : paletteName);
          int index = items.Add(name);
          if (paletteName == currentPalette)
            this.cbPalette.SelectedIndex = index;
        }
      }
      else
        this.cbPalette.Enabled = false;

      this.EnableControls();
    }

    /// <summary>
    /// The rotation controls need 3D checked, rotation allowed by the chart, a series type without
    /// No3D or No3DView, and checkRotated checked. check3D itself needs 3D changes allowed and no
    /// No3D flag.
    /// </summary>
    void EnableControls()
    {
      this.check3D.Enabled = (m_Control.IsChangeAllowed(AllowChanges.View3D) && ((m_Control.AllSeries.TypeProp & GalleryProp.No3D) == 0));
      bool enableRotate = check3D.Checked && m_Control.IsChangeAllowed(AllowChanges.Rotate) && (m_Control.AllSeries.TypeProp & (GalleryProp.No3D | GalleryProp.No3DView)) == 0;
      this.checkRotated.Enabled = enableRotate && this.check3D.Checked;
      bool enable = enableRotate && this.checkRotated.Checked;
      this.pictureRotate.Enabled = enable;
      this.udXAngle.Enabled = enable;
      this.udYAngle.Enabled = enable;
    }


    /// <summary>
    /// Each entry is drawn from the full palette name at the same index; a negative index falls
    /// back to the chart's current palette.
    /// </summary>
    void cbPalette_DrawItem(object sender, DrawItemEventArgs e) 
    {
        String curPalName;
        if (e.Index < 0)
            curPalName = m_Control.Palette;
        else
            curPalName = ((IContainerX)m_Control).PaletteNames[e.Index];
        if (curPalName != null)
            ChartHelpers.DrawPaletteNameItem( e.Graphics , e.Bounds , curPalName , (e.State & DrawItemState.Selected) != 0);
    }


    void config_ValueChanged(object sender, EventArgs e) 
    {
      EnableControls();
    }

    void udXAngle_ValueChanged(object sender, EventArgs e)
    {
      // Recentring and invalidating move the ball to match the new angle, whether it came from the
      // box or from a drag.
      this.xAngle = Convert.ToInt16(this.udXAngle.Value, CultureInfo.CurrentCulture);
      this.CalcCenterPoint();
      this.pictureRotate.Invalidate();
    }

    void udYAngle_ValueChanged(object sender, EventArgs e)
    {
      this.yAngle = Convert.ToInt16(this.udYAngle.Value, CultureInfo.CurrentCulture);
      this.CalcCenterPoint();
      this.pictureRotate.Invalidate();
    }

    private void pictureRotate_MouseDown(object sender, MouseEventArgs e) 
    {
      // A drag starts only when the press lands inside the square around the ball as painted at
      // center.
      Rectangle rect= new Rectangle(center.X-this.diameter/2, center.Y-this.diameter/2, this.diameter, this.diameter);
      if(!rect.Contains(e.X, e.Y))
        return;
      rotate=true;
      // If capture is refused with a SecurityException, the drag still runs, just without capture.
      try {
        this.pictureRotate.Capture = true;
      }
      catch(System.Security.SecurityException) {
      }
    }

    private void pictureRotate_MouseUp(object sender, MouseEventArgs e)
    {
      rotate= false;
      try {
        this.pictureRotate.Capture = false;
      }
      catch(System.Security.SecurityException) {
      }
    }

    private void pictureRotate_MouseMove(object sender, MouseEventArgs e) 
    {
      if (!this.rotate)
        return;

      // Treats the pointer as a point on a sphere centred in the picture: dx and dy are offsets
      // with y pointing up, dz is the depth to the surface, and the angles are measured from the
      // viewer axis in the y-z and x-z planes. Example: the centre gives dz = radius, so both
      // angles are 0; the top edge (dx 0, dy radius) gives dz 0, xAngle 90 and, with r_xz 0,
      // yAngle 0.
      int width=this.pictureRotate.Width/2;
      int height = this.pictureRotate.Height / 2;      
      double dx= e.X- width;
      double dy= height - e.Y;
      double dx2 = dx * dx, dy2 = dy * dy;
      double r2 = this.radius * this.radius;

      // Points outside the sphere's outline are ignored, so the ball keeps its last position.
      if (dx2 + dy2 > r2) 
        return;

      double dz = Math.Sqrt(r2 - dx2 - dy2);
      double dz2 = dz * dz;
      double r_yz = Math.Sqrt(dz2 + dy2);
      double r_xz = Math.Sqrt(dz2 + dx2);

      if (r_yz == 0)
        xAngle = 0;
      else
        xAngle = (int)System.Math.Round(GeometryHelper.ToDegrees(Math.Acos(dz / r_yz)));
      if (r_xz == 0)
        yAngle = 0;
      else
        yAngle = 90 - (int)System.Math.Round(GeometryHelper.ToDegrees(Math.Asin(dz / r_xz)));
      // Holding Shift mirrors yAngle into the back hemisphere (30 becomes 150), which also
      // switches the painted frame.
      if ((Control.ModifierKeys & Keys.Shift) != 0)
        yAngle = 180 - yAngle;
      // The signs come from the quadrant, because the acos and asin results are never negative
      // here.
      if (dy < 0)
        xAngle = -xAngle;
      if (dx < 0)
        yAngle = -yAngle;
      if (this.xAngle > 180)
        this.xAngle -= 360;
      if (this.yAngle > 180)
        this.yAngle -= 360;
      // Setting the boxes raises their ValueChanged handlers, which recentre and repaint the ball;
      // xAngle stays within ±90 and yAngle within ±180, matching the box ranges.
      this.udXAngle.Value = this.xAngle;
      this.udYAngle.Value = this.yAngle;
    }
    private void pictureRotate_Paint(object sender, PaintEventArgs e)
    {
      Rectangle rect;

      // A disabled picture shows no ball.
      if(this.pictureRotate.Enabled == false)
        return;

      // Angles beyond ±90 put the ball on the far side, so the second frame of the bitmap is
      // drawn.
      if(this.yAngle > 90 || this.yAngle < -90)
      {
        rect = new Rectangle(this.diameter, 0, this.diameter, this.diameter);
      }
      else
      {
        rect = new Rectangle(0, 0, this.diameter, this.diameter);
      }
      e.Graphics.DrawImage(this.bmp, center.X-this.diameter/2, center.Y-this.diameter/2, rect, GraphicsUnit.Pixel);
    }

    /// <summary>
    /// Reverses the drag mapping, giving the ball's offset from the picture centre from xAngle and
    /// yAngle; cos_yangle is cos(90 - yAngle), the sine of yAngle. Example: angles 0,0 give x2 = y2
    /// = 0, which centres the ball; xAngle 90 with yAngle 0 gives x2 0 and y2 radius², placing the
    /// ball radius pixels above the centre.
    /// </summary>
    private void CalcCenterPoint() 
    {
      double sin_xangle = Math.Sin(GeometryHelper.ToRadians((double)this.xAngle));
      double cos_xangle = Math.Cos(GeometryHelper.ToRadians((double)this.xAngle));
      double cos_yangle = Math.Cos(GeometryHelper.ToRadians(90 - this.yAngle));
      double r2 = this.radius * this.radius;
      double sub = 1 - sin_xangle * sin_xangle * cos_yangle * cos_yangle;
      double sub2;
      // sub is 0 only when both angles are ±90; the ball then sits radius pixels left or right of
      // the centre.
      if(sub==0)
        sub2=r2;
      else
        sub2= Math.Abs( r2 * cos_yangle * cos_yangle * cos_xangle * cos_xangle / sub);
      double x2 = sub2;
      double y2 = Math.Abs((r2 - x2) * sin_xangle * sin_xangle);

      int cx =(int)Math.Sqrt(x2);
      int cy = (int)Math.Sqrt(y2);

      // Squaring lost the signs, so they are restored from the angles; screen y grows downward,
      // hence height minus cy.
      if (yAngle < 0)
        cx = -cx;
      if(xAngle<0)
        cy = -cy;
      int width= pictureRotate.Width / 2;
      int height = pictureRotate.Height / 2;      
      center.X = width+cx;
      center.Y = height - cy;
    }
    #endregion
  }
}
