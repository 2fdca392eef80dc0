/*
 * Holds one chart point's attribute overrides in a sparse table keyed by AttributeCode, and falls
 * back to the owning chart's global attributes for any code that is not set. SetAttribute stores a
 * value, ORs that code's MultiFlag into the global multiMask and requests a repaint. Before an
 * ambient exists, the flags are kept in a DelayedMultiMask entry instead, and SetAmbient later
 * merges them and resolves stored links and axis placeholders. GetAttribute with fallback
 * delegates to GetDefaultValue, which derives colors, fonts, patterns and links from the global
 * attributes and the ambient. SerializeAttributes saves and loads the table, using attributesTypes
 * to pick each code's value type.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using DravoTec.WinForms.Adornments;
using DravoTec.WinForms.Internal;
namespace DravoTec.WinForms
{	/// <summary>Represents the point attributes.</summary>
    public class PointAttributes : MarshalByRefObject, IPersistable, IRequiresAmbient, IDisposable, IUIObject
	{
		/// <summary>
		/// Used as the modulus when a default hatch pattern is derived from the series index.
		/// </summary>
		internal const int AttributeSlotCount = 53;
		/// <summary>
		/// Sparse store of explicit values keyed by AttributeCode; null while nothing is stored,
		/// and reset to null by RemoveAttribute when its last entry goes. It can also hold the
		/// DelayedMultiMask entry.
		/// </summary>
		private Hashtable list;
		/// <summary>
		/// Owning chart; null until SetAmbient runs or the internal constructor supplies it.
		/// </summary>
		IAmbient ambient;
		/// <summary>
		/// Series and point this instance is tested with. They feed default-color selection, the UI
		/// label and the hit-test context.
		/// </summary>
		private int serie, point;
		/// <summary>
		/// Sub-attribute objects are created lazily by their properties and bound to this instance.
		/// </summary>
		private PointLabelAttributes pointAttributesLabels;
		private BorderAttributes pointAttributesBorder;
        private LineAttributes lineAttributes;


        /// <summary>Initializes a new instance of the PointAttributes class.</summary>
        public PointAttributes() : base()
		{
			// Marks the instance as bound to no series or point, so the UI label reads "P,-1,-1".
			serie = point = -1;
		}

		/// <summary>
		/// Leaves serie and point at their default of 0, not -1.
		/// </summary>
		internal PointAttributes(IAmbient ambient)
		{
			this.ambient = ambient;
		}

		/// <summary>
		/// Explicit interface entry that forwards to the protected overridable path.
		/// </summary>
		void IRequiresAmbient.SetAmbient(IAmbient ambient) { this.SetAmbient(ambient); }
		/// <summary>Sets the <see cref="IAmbient" /> interface of the chart that owns this instance.</summary>
		protected void SetAmbient(IAmbient ambient)
		{
			Link linkTemp;
			// The ambient is stored first because the steps below read FallBackAttributes and
			// SetAttribute needs it to route flags into the global mask.
			this.ambient = ambient;
			if (this.list == null)
				return;
			// Flags gathered while no ambient existed are merged into the global mask. The entry
			// is then removed so Apply and serialization no longer see it.
			object maskTemp = this.list[AttributeCode.DelayedMultiMask];
			if (maskTemp != null)
			{
				FallBackAttributes.multiMask |= (MultiFlag)maskTemp;
				this.list.Remove(AttributeCode.DelayedMultiMask);
			}
			// A link stored before the chart was known is now initialised with this instance and
			// the chart as its host.
			linkTemp = (Link)GetAttribute(AttributeCode.Link, false);
			if (linkTemp != null)
				linkTemp.Init(this, (ILinkHost)ambient);
			// Loaded Y axes arrive as SeriesPointIndex placeholders: series holds the pane index
			// and point holds the axis index. They are swapped for the real axis, which requires
			// the ambient to be a Chart.
			SeriesPointIndex spi = GetAttribute(AttributeCode.AxisY, false) as SeriesPointIndex;
			if (spi != null)
				SetAttribute(AttributeCode.AxisY, ((Chart)ambient).Panes[spi.series].Axes[spi.point]);
			// X axes are resolved by index alone through AxesX; the pane part of the placeholder
			// is ignored.
			spi = GetAttribute(AttributeCode.AxisX, false) as SeriesPointIndex;
			if (spi != null)
				SetAttribute(AttributeCode.AxisX, ((Chart)ambient).AxesX[spi.point]);
		}
		/// <summary>Gets an <see cref="IAmbient" /> interface to the chart that owns this instance.</summary>
		protected internal IAmbient Ambient { get {return ambient;} }
		/// <summary>
		/// Null while there is no ambient. GetDefaultValue and HasPerBarColors dereference it
		/// directly, so fallback reads need an ambient.
		/// </summary>
		internal AttributesBase FallBackAttributes { get {return ambient == null ? null : ambient.GlobalAttributes;} }
		/// <summary>Releases the resources held by the attribute values.</summary>
		protected virtual void Dispose()
		{
			// Each stored value is passed to the dispose helper; the table itself is kept.
			if (list != null)
			{
				foreach (DictionaryEntry de in list)
					ChartHelpers.DisposeObject(de.Value);
			}
		}
		void IDisposable.Dispose() { this.Dispose(); }
		HitType IHitTestElement.HitType { get {return HitType.ElementPointAttributes;} }
		/// <summary>
		/// A new SeriesPointIndex is built on every read.
		/// </summary>
		object IHitTestElement.ContextData { get {return new SeriesPointIndex(serie, point);} }
		object IUIObject.GetValue(UIValue valueRequired)
		{
			switch (valueRequired)
			{
				case UIValue.Point: return point;
				case UIValue.Serie: return serie;
				// Reading Link creates and stores a default link if none exists yet.
				case UIValue.Link: return Link;
			}
			return null;
		}
		string IUIObject.GetString(UIString stringRequired)
		{
			switch (stringRequired)
			{
				// For series 2, point 5 this yields "P,2,5", formatted culture-independently.
				case UIString.Label: return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2}", 'P', serie, point);
			}
			return null;
		}
		/// <summary>
		/// No mouse tracking, no command menu (-1) and no command handling for this element.
		/// </summary>
		bool IUIObject.MouseTrack(int button, int flags) { return false; }
		int IUIObject.GetCommandMenu() { return -1; }
		void IUIObject.OnCommandEvent(object sender, CommandsEventArgs args, ref bool retValHandled)
		{
		}
		/// <summary>
		/// Re-adds the flag of every stored code to the global mask. It only ORs bits in and never
		/// clears any, and does nothing without an ambient or entries.
		/// </summary>
		internal void RefreshMultiMask()
		{
			if (FallBackAttributes != null && this.list != null)
			{
				foreach (AttributeCode code in list.Keys)
				{
					MultiFlag flag = AttributesBase.AttributeCodeToMultiFlag(code);
					FallBackAttributes.multiMask |= flag;
				}
			}
		}
		/// <summary>Sets an attribute.</summary>
		protected internal virtual bool SetAttribute(AttributeCode attributeCode, object attributeValue)
		{
			// A null value means "unset": the code is removed and true is returned either way.
			if (attributeValue == null)
			{
				RemoveAttribute(attributeCode);
				return true;
			}
			if (this.list == null)
				this.list = new Hashtable();
			this.list[attributeCode] = attributeValue;
			MultiFlag flag = AttributesBase.AttributeCodeToMultiFlag(attributeCode);
			// Without an ambient the flags accumulate in the table's own DelayedMultiMask entry.
			// For example, setting Color and then Volume stores both flags ORed, and SetAmbient
			// merges them later.
			if (FallBackAttributes == null)
			{
				object maskTemp = this.list[AttributeCode.DelayedMultiMask];
				if (maskTemp != null)
					flag |= (MultiFlag)maskTemp;
				this.list[AttributeCode.DelayedMultiMask] = flag;
			}
			else
				FallBackAttributes.multiMask |= flag;
			// Does nothing when no ambient is attached.
			Repaint(RepaintFlags.Window | RepaintFlags.Scrollbars);
			return true;
		}
		/// <summary>Gets an attribute.</summary>
		protected internal virtual object GetAttribute(AttributeCode attributeCode, bool fallback)
		{
			// A stored value always wins; the fallback is consulted only when the code is absent
			// and fallback is requested.
			object o = null;
			if (this.list != null)
				o = this.list[attributeCode];
			if (o == null && fallback)
				return GetDefaultValue(attributeCode, serie, point, this);
			return o;
		}
		/// <summary>Removes an attribute</summary>
		protected internal virtual bool RemoveAttribute(AttributeCode attributeCode)
		{
			// Returns true when the table is empty afterwards or was already null, and false while
			// entries remain. Dropping the table makes Apply and the ShouldSerialize checks see
			// nothing stored.
			if (list == null)
				return true;
			list.Remove(attributeCode);
			if (list.Count == 0)
			{
				list = null;
				return true;
			}
			return false;
		}
		/// <summary>
		/// index is the series index and pointIndex the point index; uiElement becomes the owner of
		/// any default link produced.
		/// </summary>
		internal object GetDefaultValue(AttributeCode attributeCode, int index, int pointIndex, IUIObject uiElement)
		{
			object o = null;
			switch (attributeCode)
			{
				// An empty global border color falls back to the ambient's element color.
				case AttributeCode.Border_Color:
					o = FallBackAttributes.border.color;
					if (((Color)o).IsEmpty)
						o = ((IAmbientDisplay)ambient).GetElementColor(ElementColor.AttributesBorder);
					break;
				// With per-bar colors the palette is indexed by point, otherwise by series. For
				// series 1, point 3 with EachBar set this gives GetDefaultSeriesColor(3); without
				// it, GetDefaultSeriesColor(1).
				case AttributeCode.Color:
					o = FallBackAttributes.color;
					if (((Color)o).IsEmpty)
						o = ambient.GetDefaultSeriesColor(HasPerBarColors() ? pointIndex : index);
					break;
				// The default alternate color is the Opposite border effect applied to the same
				// palette color chosen for Color.
				case AttributeCode.AlternateColor:
                    o = FallBackAttributes.alternateColor;
					if (((Color)o).IsEmpty)
						o = ChartHelpers.ApplyBorderEffect(BorderEffect.Opposite, ambient.GetDefaultSeriesColor(HasPerBarColors() ? pointIndex : index));
					break;
				case AttributeCode.PointLabels_TextColor:
					o = FallBackAttributes.pointLabels.textColor;
					if (((Color)o).IsEmpty)
						o = ((IAmbientDisplay)ambient).GetElementColor(ElementColor.AttributesLabels_Text);
					break;
				// A negative global pattern counts as unset and the series index picks one, e.g.
				// index 55 gives 55 % 53 = 2. The result is boxed as short to match the Pattern
				// getter's cast.
				case AttributeCode.Pattern:
					HatchStyle pattern = FallBackAttributes.pattern;
					if (pattern < 0)
						o = (short)(index % AttributeSlotCount);
					else
						o = (short)(int)pattern;
					break;
				// Marker and label fonts fall back to the ambient font when the global one is
				// null.
				case AttributeCode.MarkerFont:
					o = FallBackAttributes.markerFont;
					if (o == null)
                        o = ((IAmbientDisplay)ambient).AmbientFont;
					break;
				case AttributeCode.PointLabels_Font:
					o = FallBackAttributes.pointLabels.font;
					if (o == null)
                        o = ((IAmbientDisplay)ambient).AmbientFont;
					break;
                case AttributeCode.Link:
                    // Never null: either a fresh link or a clone of the global link bound to
                    // uiElement. It is not stored, so each call returns a new object.
                    o = AddDefaultLink(uiElement, FallBackAttributes.link);
                    break;
                default:
					// Every other code is read straight from the global attributes.
					o = FallBackAttributes.GetAttribute(attributeCode);
					break;
			}
			return o;
		}
		internal bool HasPerBarColors()
		{
			// Per-bar coloring applies when the gallery type is one-series or when the EachBar
			// flag is set.
			if ((FallBackAttributes.typeProp & GalleryProp.OneSeries) != 0)
				return true;
			return (FallBackAttributes.flags & AttributesFlags.EachBar) != 0;
		}
		private Link AddDefaultLink(IUIObject uiObject, Link attLink)
		{
			// With no global link, a new link is built whose event flag comes from the ambient, or
			// false without one. Otherwise the global link is cloned for the given owner.
			if (attLink == null)
				return new Link(uiObject, (ILinkHost)ambient, ambient != null ? ambient.HasEvent : false);
			return attLink.CloneLink(uiObject, (ILinkHost)ambient);
		}
		/// <summary>Applies PointAttributes to a AttributesBase object.</summary>
		[ EditorBrowsable( EditorBrowsableState.Never ) ]
		public virtual bool Apply(AttributesBase attributes)
		{
			// Returns false when nothing is stored. Otherwise it returns true after copying at
			// least one entry.
			if (list == null)
				return false;
			bool result = false;
			// The target records this instance as its source before the values are copied.
			attributes.source = this;
			foreach (DictionaryEntry de in list)
			{
				AttributeCode ac = (AttributeCode)de.Key;
				object o = de.Value;
				attributes.SetAttribute(ac, o);
				// The flag goes into the target's own mask, not the global one.
				attributes.multiMask |= AttributesBase.AttributeCodeToMultiFlag(ac);
				result = true;
			}
			return result;
		}
		void IPersistable.Serialize(bool saving, IPersistBase persistence) { this.SerializeAttributes(saving, persistence); }
		/// <summary>Serializes / Deserializes the values of this object by using a persistence object.</summary>
		protected void SerializeAttributes(bool saving, IPersistBase persistence)
		{
			AttributeCode ac = 0;
			object o = null;
			string name = null;
			int len = 0;
            // In M4DLimits mode entries are written and read by name with no count. Otherwise a
            // count is followed by code/value pairs.
            bool serializingM4DLimits = (persistence.Flags & PersFlags.M4DLimits) != 0;
			if (saving)
			{
				if (!serializingM4DLimits)
				{
					if (list != null)
						len = list.Count;
					// The count precedes the pairs so the loader knows how many to read.
					persistence.Serialize(null, ref len, 0);
				}
				if (list == null)
					return;
				foreach (DictionaryEntry de in list)
				{
					ac = (AttributeCode)de.Key;
					o = de.Value;
					if (serializingM4DLimits)
						name = ac.ToString().Replace('_', '.');
					else
						persistence.Serialize(null, (Enum)ac, null);
					// The code's integer value indexes attributesTypes. Values are written only
					// for codes that have a type entry there.
					if ((int)ac < attributesTypes.Length)
						SerializeAttribute(saving, persistence, name, ref o, attributesTypes[(int)ac]);
				}
			}
			else
			{
				// Loading replaces the whole table.
				if (list != null)
					list.Clear();
				else
					list = new Hashtable();
				if (serializingM4DLimits)
					len = attributesTypes.Length;
				else
					persistence.Serialize(null, ref len, 0);
				AttributeCode code = (AttributeCode)0;
				for (int i = 0; i < len; ++i, ++code)
				{
					ac = (AttributeCode)0;
					o = null;
					if (serializingM4DLimits)
					{
						ac = code;
						name = code.ToString().Replace('_', '.');
						// Absent entries are skipped. A value read as null removes the code, any
						// other value goes through SetAttribute with its mask and repaint effects.
						if (!SerializeAttribute(saving, persistence, name, ref o, attributesTypes[i]))
							continue;
						if (o == null)
							RemoveAttribute(ac);
						else
							SetAttribute(ac, o);
					}
					else
					{
						ac = (AttributeCode)persistence.Serialize(null, (Enum)ac, null);
						// Codes outside the type table are skipped.
						if ((int)ac >= attributesTypes.Length)
							continue;
						SerializeAttribute(saving, persistence, null, ref o, attributesTypes[(int)ac]);
						// Stored directly, bypassing SetAttribute, so no mask flags are raised and
						// no repaint happens; RefreshMultiMask can add the flags afterwards.
						list[ac] = o;
					}
				}
			}
		}
		/// <summary>
		/// Serves both directions: when loading, each branch starts from a neutral value, and the
		/// result tells whether a value was written or found. In M4DLimits mode the caller uses
		/// that result to skip absent entries.
		/// </summary>
		private static bool SerializeAttribute(bool saving, IPersistBase persistence, string name, ref object o, Type type)
		{
			bool result = false;
			short s;
			bool b;
			Color c;
			string str;
			System.Drawing.Image im;
			Font f;
			System.Drawing.Point pt;
			Enum en;
			string sTemp;
			int iSer = 0, iPoint = 0;
			Axis a;
			AxisY ay;
			if (type == typeof(short))
			{
				if (saving)
					s = (short)o;
				else
					s = 0;
				// Passes s + 1 as the third argument, so it always differs from the value itself;
				// bool passes !b the same way.
				result = persistence.Serialize(name, ref s, (short)(s + 1));
				if (result)
					o = s;
			}
			else if (type == typeof(bool))
			{
				if (saving)
					b = (bool)o;
				else
					b = false;
				result = persistence.Serialize(name, ref b, !b);
				if (result)
					o = b;
			}
			else if (type == typeof(Color))
			{
				if (saving)
					c = (Color)o;
				else
					c = Color.Black;
				result = persistence.Serialize(name, ref c);
				if (result)
					o = c;
			}
			else if (type == typeof(string))
			{
				if (saving)
					sTemp = (string)o;
				else
					sTemp = null;
				result = persistence.Serialize(name, ref sTemp);
				if (result)
					o = sTemp;
			}
			else if (type == typeof(System.Drawing.Image))
			{
				if (saving)
					im = (System.Drawing.Image)o;
				else
					im = null;
				result = persistence.Serialize(name, ref im);
				if (result)
					o = im;
			}
			else if (type == typeof(Font))
			{
				if (saving)
					f = (Font)o;
				else
					f = null;
				result = persistence.Serialize(name, ref f);
				if (result)
					o = f;
			}
			else if (type == typeof(System.Drawing.Point))
			{
				if (saving)
					pt = (System.Drawing.Point)o;
				else
					pt = System.Drawing.Point.Empty;
				result = persistence.Serialize(name, ref pt);
				if (result)
					o = pt;
			}
			else if (type.IsEnum)
			{
				if (saving)
					en = (Enum)o;
				else
					en = (Enum)System.Enum.Parse(type, System.Enum.GetNames(type)[0]);
				// Unset (-1) is passed as the default for every enum type.
				o = persistence.Serialize(name, en, (Enum)SerializeDefault.Unset);
				// Counts as found only when a non-null object comes back that is a different
				// reference from the boxed start value.
				result = o != null && (object)en != o;
			}
			else if (type == typeof(object))
			{
				// Object values (such as Tag) are saved as their ToString text and come back as
				// strings, whatever their original type.
				if (saving)
					str = o.ToString();
				else
					str = null;
				result = persistence.Serialize(name, ref str);
				if (result)
					o = str;
			}
			else if ((persistence.Flags & PersFlags.M4DLimits) == 0)
			{
				o = persistence.Serialize(name, o, null, ObjFlags.M4DLimits);
				result = true;
			}
			else if (type.IsSubclassOf(typeof(Axis)))
			{
				if (saving)
				{
					a = (Axis)o;
					iPoint = a.Index;
					ay = a as AxisY;
					if (ay != null)
						iSer = ay.Pane.Index;
				}
				persistence.Serialize(name, ref iPoint, 0);
				persistence.Serialize("Pane", ref iSer, 0);
				if (!saving)
					o = new SeriesPointIndex(iSer, iPoint);
				result = true;
			}
			else
			{
				// Any other type in M4DLimits mode is serialized as a plain object with no flags.
				o = persistence.Serialize(name, o, null, ObjFlags.None);
				result = true;
			}
			return result;
		}
		/// <summary>Gets or sets the series position which this attribute will be tested with.</summary>
		protected internal int Series { get {return serie;} set {serie = value;} }
		/// <summary>Gets or sets the point position which this attribute will be tested with.</summary>
		internal int Point { get {return point;} set {point = value;} }

        internal void Repaint(RepaintFlags flags)
		{
			// No-op until an ambient is attached.
			if (ambient != null)
				ambient.Repaint(flags);
		}

		// Properties
		/// <summary>Gets a <see cref="BorderAttributes" /> class instance containing the border attributes.</summary>
		[ NotifyParentProperty( true ) ]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BorderAttributes Border { get {
			// Created on first access and bound to this instance, so its values land in this
			// table.
			if (pointAttributesBorder == null)
				pointAttributesBorder = new BorderAttributes(this);
			return pointAttributesBorder;}
		}
		/// <summary>Gets a <see cref="LineAttributes" /> class instance containing the line attributes.</summary>
		[NotifyParentProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public LineAttributes Line { get {
			// Created lazily on first read, like Border.
			if (lineAttributes == null)
				lineAttributes = new LineAttributes(this);
			return lineAttributes;}
		}
		/// <summary>Determines the shape used to plot the bars of the data points.</summary>
		[ NotifyParentProperty( true ) ]
		public BarShape BarShape { get {return (BarShape)GetAttribute(AttributeCode.BarShape, true);} set {SetAttribute(AttributeCode.BarShape, value); Repaint(RepaintFlags.RedrawPlot);} }
		/// <summary>Determines the fill mode used to paint the data points.</summary>
		[ NotifyParentProperty( true ) ]
		public FillMode FillMode { get {return (FillMode)GetAttribute(AttributeCode.FillMode, true);}
			set {SetAttribute(AttributeCode.FillMode, value); Repaint(RepaintFlags.UpdateDataAndWindow);} }
		/// <summary>Determines the marker shape used when points are displayed.</summary>
		[ NotifyParentProperty( true ) ]
		public MarkerShape MarkerShape { get {return (MarkerShape) GetAttribute( AttributeCode.MarkerShape, true );}
			set {SetAttribute(AttributeCode.MarkerShape, value); Repaint(RepaintFlags.UpdateDataAndWindow);}}
		/// <summary>Determines the size of the individual markers.</summary>
		[ NotifyParentProperty( true ) ]
		public	short MarkerSize { get {return (short) GetAttribute( AttributeCode.MarkerSize, true );}
			set {SetAttribute(AttributeCode.MarkerSize, value); Repaint(RepaintFlags.RedrawPlot);} }
		/// <summary>Determines the volume as a percentage, limited to the range 0 to 100.</summary>
		[ NotifyParentProperty( true ) ]
		public short Volume { get {return (short) GetAttribute( AttributeCode.Volume, true );}
			// Values are clamped before storing, e.g. 150 becomes 100 and -5 becomes 0.
			set {value = Math.Max((short)0, Math.Min(value, (short)100));SetAttribute(AttributeCode.Volume, value); Repaint(RepaintFlags.RedrawPlot);} }
		/// <summary>Determines the bitmap used to paint the data points.</summary>
		/// <remarks>The previously assigned bitmap is disposed when a new one is set.</remarks>
		[ Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public System.Drawing.Image Picture { get {return (System.Drawing.Image)GetAttribute(AttributeCode.Picture, true);}
			// Only the explicitly stored picture is disposed, never the fallback one. Assigning
			// null disposes the old picture and removes the entry.
			set {ChartHelpers.DisposeObject(GetAttribute(AttributeCode.Picture, false));SetAttribute(AttributeCode.Picture, value); Repaint(RepaintFlags.UpdateDataAndWindow);} }
		/// <summary>Indicates the color used to fill the shape.</summary>
		/// <remarks>If Color is empty, then the default color will be used.</remarks>
		[ NotifyParentProperty( true ) ]
		public virtual System.Drawing.Color Color {
			get { return (Color)GetAttribute(AttributeCode.Color, true);}
			// An empty color removes the override, so the getter returns the derived default
			// again.
			set { SetAttribute(AttributeCode.Color, value.IsEmpty ? null : (object)value); Repaint(RepaintFlags.UpdateDataAndWindow); }
		}
		/// <summary>Gets or sets the alternative color used to fill the shape.</summary>
		[ NotifyParentProperty( true ) ]
		public System.Drawing.Color AlternateColor { get {return (Color)GetAttribute(AttributeCode.AlternateColor, true);}
			set {SetAttribute(AttributeCode.AlternateColor, value.IsEmpty ? null : (object)value); Repaint(RepaintFlags.UpdateDataAndWindow);} }
		/// <summary>Sets the hatch style to use to fill the shape.</summary>
		[ NotifyParentProperty( true ) ]
		public HatchStyle Pattern { get {return (HatchStyle)(short)GetAttribute(AttributeCode.Pattern, true);}
			// Stored as short, which is the boxed type the getter and GetDefaultValue expect.
			set {SetAttribute(AttributeCode.Pattern, (short)(int)value); Repaint(RepaintFlags.UpdateDataAndWindow);} }
		/// <summary>Gets or sets the configuration attributes for a link.</summary>
		/// <remarks>If set, this provides link to others objects.</remarks>
		[ Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		public Link Link { get {
				// Reads only the stored value; the fallback is not used here.
				Link l = (Link)GetAttribute(AttributeCode.Link, false);
				if (l == null)
				{
					// The first read creates a default link and stores it, so ShouldSerializeLink
					// returns true after any read. Without an ambient the link is built with no
					// host.
					l = AddDefaultLink(this, FallBackAttributes != null ? FallBackAttributes.link : null);
                    SetAttribute(AttributeCode.Link, l);
                }
				return l;
			}
		}
		/// <summary>Determines how far the given slice on a pie/doughnut chart is separated from the pie.</summary>
		[ Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		public short SeparateSlice { get {return (short) GetAttribute( AttributeCode.SeparateSlice, true );}
			// The stored value is not range-checked.
			set {SetAttribute(AttributeCode.SeparateSlice, value); Repaint(RepaintFlags.RedrawPlot);} }
		/// <summary>Gets or sets the text inside the point.</summary>
		/// <remarks>Setting this property to null stores an empty string.</remarks>
		[ NotifyParentProperty( true ) ]
		public string Text { get {return (string)GetAttribute(AttributeCode.Text, false);}
			// The getter does not fall back, so an unset Text reads as null while a set one is
			// never null.
			set { if (value == null) value = string.Empty; SetAttribute(AttributeCode.Text, value); Repaint(RepaintFlags.RedrawPlot | RepaintFlags.RedrawLegend);} }
		/// <summary>Gets or sets a custom object associated with the attributes.</summary>
		[ Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		public object Tag { get {return GetAttribute(AttributeCode.Tag, true);}
			// Unlike Text, Tag's getter falls back to the global attributes.
			set {SetAttribute(AttributeCode.Tag, value); Repaint(RepaintFlags.RedrawPlot);} }

		/// <summary>Gets a <see cref="PointLabelAttributes" /> class instance containing the label attributes of each point.</summary>
		[ NotifyParentProperty( true ) ]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public PointLabelAttributes PointLabels { get {
			if (pointAttributesLabels == null)
				pointAttributesLabels = new PointLabelAttributes(this);
			// Created lazily and bound to this instance, like Border.
			return pointAttributesLabels;} 
		}
		// Serialization
		/// <ignore />
		[ EditorBrowsable( EditorBrowsableState.Never ) ]
		public virtual bool ShouldSerializeBarShape() { return !(GetAttribute(AttributeCode.BarShape, false) == null);}
		/// <ignore />
		[ EditorBrowsable( EditorBrowsableState.Never ) ]
		public virtual bool ShouldSerializeMarkerShape() { return !(GetAttribute(AttributeCode.MarkerShape, false) == null);}
		/// <ignore />
		[ EditorBrowsable( EditorBrowsableState.Never ) ]
		public virtual bool ShouldSerializeMarkerSize() { return !(GetAttribute(AttributeCode.MarkerSize, false) == null);}
		/// <ignore />
		[ EditorBrowsable( EditorBrowsableState.Never ) ]
		public virtual bool ShouldSerializePattern() { return !(GetAttribute(AttributeCode.Pattern, false) == null);}
		/// <ignore />
		[ EditorBrowsable( EditorBrowsableState.Never ) ]
		public virtual bool ShouldSerializeFillMode() { return !(GetAttribute(AttributeCode.FillMode, false) == null);}
		/// <ignore />
		[ EditorBrowsable( EditorBrowsableState.Never ) ]
		public virtual bool ShouldSerializeVolume() { return !(GetAttribute(AttributeCode.Volume, false) == null);}
		/// <ignore />
		[ EditorBrowsable( EditorBrowsableState.Never ) ]
		public virtual bool ShouldSerializeAlternateColor() { return !(GetAttribute(AttributeCode.AlternateColor, false) == null);}
		/// <ignore />
		[ EditorBrowsable( EditorBrowsableState.Never ) ]
		public virtual bool ShouldSerializeColor() { return !(GetAttribute(AttributeCode.Color, false) == null);}
		/// <ignore />
		[ EditorBrowsable( EditorBrowsableState.Never ) ]
		public virtual bool ShouldSerializeText() { return !(GetAttribute(AttributeCode.Text, false) == null);}
		/// <ignore />
		[ EditorBrowsable( EditorBrowsableState.Never ) ]
		public bool ShouldSerializeLink() { return !(GetAttribute(AttributeCode.Link, false) == null);}

		// Static Variables
		private enum SerializeDefault
		{
			/// <summary>
			/// Passed to enum serialization as the default value.
			/// </summary>
			Unset = -1,
		};
		/// <summary>
		/// Indexed by the integer value of AttributeCode to give each code's stored value type. It
		/// has 43 entries, and codes at or beyond its length are not serialized.
		/// </summary>
		private	static Type[] attributesTypes = {
			typeof(BarShape), typeof(MarkerShape), typeof(short), typeof(System.Drawing.Image),
			typeof(short), typeof(short), typeof(DashStyle), typeof(short),
			typeof(DashStyle), typeof(Color), typeof(StringAlignment), typeof(short),
			typeof(FillMode), typeof(BorderEffect), typeof(Color), typeof(Color),
			typeof(Link), typeof(short), typeof(Stacked), typeof(AxisY), typeof(AxisX),
			typeof(Gallery), typeof(short), typeof(bool), typeof(bool), typeof(bool),
			typeof(short), typeof(Color), typeof(Color), typeof(Color),
			typeof(short), typeof(Font), typeof(object), typeof(string),
			typeof(LineCap), typeof(LineCap), typeof(bool), typeof(Font), typeof(StringAlignment),
			typeof(System.Drawing.Point), typeof(string), typeof(bool), typeof(bool)
		};
	}
}
