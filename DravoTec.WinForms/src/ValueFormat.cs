/*
 * Turns a double into display text, and display text back into a double, according to a chosen
 * preset, decimal count, optional custom pattern and culture. UpdateFormat rebuilds the .NET
 * format string from the preset and decimals whenever no custom pattern is set. The formatting and
 * parsing methods then read that string together with separatorIndex and the flags. Each public
 * setter calls UpdateFormat(true), which sends a repaint request only once an ambient has been
 * supplied through the internal constructor or SetAmbient. Serialize restores the preset,
 * decimals, pattern and culture in one pass, then calls UpdateFormat(false), so loading never
 * repaints.
 */
namespace DravoTec.WinForms{using System;using System.Collections.Generic;using System.ComponentModel;using System.Diagnostics;using System.Drawing;using System.Globalization;using System.Windows.Forms;using System.Xml;using DravoTec.WinForms.Internal;[TypeConverter(typeof(ExpandableObjectConverter))]public sealed class ValueFormat:IPersistable,IRequiresAmbient{IAmbient ambient;[Flags()]private enum FormatFlags:int{HasCustomFormat=1}private FormatFlags flags;private AxisFormat format;private string formatString;private int decimals;private int separatorIndex;private AmbientCulture culture;
/// <summary>
/// Extra repaint flags that UpdateFormat ORs into every repaint request, on top of the scrollbar
/// and label updates. While it is zero, a format change asks for only those two updates, plus
/// Recalc when the pattern's first character changes.
/// </summary>
private RepaintFlags affectedMargins;
/// <summary>
/// A custom pattern always wins: UpdateFormat leaves formatString alone while HasCustomFormat is
/// set, but still repaints, and date formatting uses only the text before the first ';', so
/// "d;N2" formats dates with "d". Loading clears the old pattern before reading, so a file without
/// one falls back to the preset. A change UpdateFormat makes to the pattern's first character
/// forces a full Recalc, not just a label refresh. Percentage clones the culture so
/// PercentPositivePattern=1 does not alter the shared one. Parsing percentages drops everything
/// from '%' on and divides by 100, so "25 %" gives 0.25.
/// FormatNumberInternal formats with the preset even under a custom pattern, then restores both
/// fields. Clone is shallow, so the copy shares the ambient and culture holder.
/// </summary>
public ValueFormat(){UpdateFormat(false);separatorIndex=-1;culture=new AmbientCulture();}internal ValueFormat(IAmbient ambient):this(){this.ambient=ambient;}void IPersistable.Serialize(bool save,IPersistBase persist){format=(AxisFormat)persist.Serialize("Format",format,AxisFormat.None);persist.Serialize("Decimals",ref decimals,0);if(save&&(flags&FormatFlags.HasCustomFormat)==0){string empty=null;persist.Serialize("CustomFormat",ref empty);}else{if(!save){formatString=null;separatorIndex=-1;flags&=~FormatFlags.HasCustomFormat;}persist.Serialize("CustomFormat",ref formatString);if(!save&&!string.IsNullOrEmpty(formatString)){flags|=FormatFlags.HasCustomFormat;separatorIndex=formatString.IndexOf(';');}}culture.Serialize("Culture",save,persist);if(!save)UpdateFormat(false);}void IRequiresAmbient.SetAmbient(IAmbient ambient){this.ambient=ambient;}internal RepaintFlags AffectedMargins{get{return affectedMargins;}set{affectedMargins=value;}}internal char FirstCustomChar(){if(!string.IsNullOrEmpty(formatString))return formatString[0];return'_';}internal void UpdateFormat(bool repaint){char oldChar=FirstCustomChar();if((flags&FormatFlags.HasCustomFormat)==0)formatString=GetFormatString();if(repaint&&ambient!=null){RepaintFlags repaintFlags=affectedMargins|RepaintFlags.UpdateScrollBar|RepaintFlags.UpdateLabels;if(FirstCustomChar()!=oldChar)repaintFlags|=RepaintFlags.Recalc;ambient.Repaint(repaintFlags);}}private string GetFormatString(){switch(format){case AxisFormat.None:return"f"+decimals; case AxisFormat.Number:return"N"+decimals; case AxisFormat.Currency:return"C"+decimals; case AxisFormat.Scientific:return"E"+decimals; case AxisFormat.Percentage:return"P"+decimals; case AxisFormat.Date:return"d";case AxisFormat.DateTime:return"G";case AxisFormat.LongDate:return"D";case AxisFormat.Time:return"T";}return"f"+decimals;}private string FormatValue(double value,CultureInfo cultureInfo){switch(format){case AxisFormat.Percentage:cultureInfo=(CultureInfo)cultureInfo.Clone();cultureInfo.NumberFormat.PercentPositivePattern=1;break;case AxisFormat.Date:case AxisFormat.DateTime:case AxisFormat.LongDate:case AxisFormat.Time:return FormatDateTime(ChartHelpers.a(value),cultureInfo);}return value.ToString(formatString,cultureInfo);}private double ParseValue(string text,CultureInfo cultureInfo){double divisor=1;NumberStyles styles=NumberStyles.AllowLeadingSign|NumberStyles.AllowTrailingSign|NumberStyles.AllowParentheses|NumberStyles.AllowDecimalPoint;switch(format){case AxisFormat.Date:case AxisFormat.DateTime:case AxisFormat.LongDate:case AxisFormat.Time:return ChartHelpers.ToDateValue(DateTime.Parse(text,cultureInfo));case AxisFormat.Percentage:int percentIndex=text.IndexOf('%');if(percentIndex>=0)text=text.Substring(0,percentIndex);styles|=NumberStyles.AllowTrailingWhite|NumberStyles.AllowThousands;divisor=100;break;case AxisFormat.Currency:styles|=NumberStyles.AllowThousands|NumberStyles.AllowCurrencySymbol;break;case AxisFormat.Number:styles|=NumberStyles.AllowThousands;break;case AxisFormat.Scientific:styles|=NumberStyles.AllowExponent;break;}return double.Parse(text,styles,cultureInfo)/divisor;}internal ValueFormat Clone(){return(ValueFormat)MemberwiseClone();}internal string FormatNumberInternal(double value){string savedFormat=formatString;int savedSeparator=separatorIndex;formatString=GetFormatString();separatorIndex=-1;string result=FormatNumber(value);formatString=savedFormat;separatorIndex=savedSeparator;return result;}public override string ToString(){return format.ToString();}[EldevexDescriptionAttribute("ValueFormat.CustomFormat"),NotifyParentProperty(true),DefaultValue("")]public string CustomFormat{get{if((flags&FormatFlags.HasCustomFormat)==0)return"";return formatString;}set{formatString=value;if(string.IsNullOrEmpty(formatString)){flags&=~FormatFlags.HasCustomFormat;separatorIndex=-1;}else{flags|=FormatFlags.HasCustomFormat;separatorIndex=formatString.IndexOf(';');}UpdateFormat(true);}}[NotifyParentProperty(true),EldevexDescriptionAttribute("ValueFormat.Format"),DefaultValue(AxisFormat.None)]public AxisFormat Format{get{return format;}set{format=value;UpdateFormat(true);}}[DefaultValue(0),EldevexDescriptionAttribute("ValueFormat.Decimals"),NotifyParentProperty(true)]public int Decimals{get{return decimals;}set{decimals=value;UpdateFormat(true);}}public string FormatNumber(double d){return FormatValue(d,Culture);}public string FormatDateTime(DateTime dt){return FormatDateTime(dt,Culture);}public string FormatDateTime(DateTime dt,IFormatProvider format){if(separatorIndex>0)return dt.ToString(formatString.Substring(0,separatorIndex),format);return dt.ToString(formatString,format);}public double Parse(string s){return ParseValue(s,Culture);}
/// <summary>
/// The getter hands the current ambient to the culture holder on every read, so the culture that
/// FormatNumber, FormatDateTime and Parse use can change when the ambient changes. The property is
/// hidden from designer serialization, but Serialize still persists the culture under "Culture".
/// The setter does not call UpdateFormat, so changing the culture requests no repaint.
/// </summary>
[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
Browsable(false)]public CultureInfo Culture{get{return culture.Get(ambient);}set{culture.Set(value);}}
/// <summary>
/// Compares the underlying enum values, so it is true for Date and every AxisFormat member numbered
/// above it, not just the four date presets that FormatValue handles by name.
/// </summary>
[Browsable(false)]public bool IsDateTime{get{return format>=AxisFormat.Date;}}
/// <summary>
/// True for Date and LongDate only. DateTime is not counted here; it belongs to IsTime.
/// </summary>
[Browsable(false)]public bool IsDate{get{return format==AxisFormat.Date||format==AxisFormat.LongDate;}}
/// <summary>
/// True for DateTime and Time. A DateTime preset therefore reports IsTime true and IsDate false,
/// while IsDateTime covers both.
/// </summary>
[Browsable(false)]public bool IsTime{get{return format==AxisFormat.DateTime||format==AxisFormat.Time;}}
/// <summary>
/// Checks only the preset. A custom pattern that formats as a percentage under another preset still
/// returns false, and it also misses the culture clone in FormatValue and the divide-by-100 step in
/// ParseValue.
/// </summary>
[Browsable(false)]public bool IsPercentage{get{return format==AxisFormat.Percentage;}}
}}
