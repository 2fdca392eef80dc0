/*
 * Builds the info text shown for a chart point by expanding a format string with %-escapes, and
 * also provides string-resource helpers and a license status key. BuildInfoText first picks a
 * format when none is passed, either from the gallery or from a mask looked up through
 * LookupResource. It then walks the format one character at a time, replacing each escape with a
 * data value, label, total or percentage for the chosen series and point. LookupResource checks
 * the instance messages table before local resources. GetResourceString and FormatResource read
 * the CfxStrings resources using the current thread's cultures.
 */
using System;
using System.Globalization;
using System.Resources;
using System.Text;
using System.Threading;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
    public partial class Chart
    {
        private string BuildInfoText(string format, HitType hitType, int series, int point, GetInfoStringFlag flags, string lineBreak)
        {
            // Negative series or point indexes are clamped to 0, so every data indexer below
            // receives a valid index.
            series = Math.Max(series, 0);
            point = Math.Max(point, 0);

            IData data = dataValues2;
            SeriesAttributes seriesAttributes = GetSeriesAttributes(series);
            Axis axisX = seriesAttributes.AxisX;
            Axis axisY = seriesAttributes.AxisY;
            Gallery gallery = seriesAttributes.Gallery;
            GalleryProp galleryProp = seriesAttributes.TypeProp;
            CultureInfo culture = Culture;
            ValueFormat formatX = axisX.GetActiveValueFormat();
            ValueFormat formatY = axisY.GetActiveValueFormat();
            // Percentages use the Y axis decimals; for example, Decimals 2 gives "N2".
            string percentFormat = "N" + formatY.Decimals.ToString(CultureInfo.InvariantCulture);

            bool useIniValues = data.YFrom.HasData && (galleryProp & GalleryProp.UseIniValues) != 0;
            bool hasX = data.X.HasData;

            if (format == null)
            {
                if ((galleryProp & GalleryProp.InfoString) != 0)
                {
                    // The hit type is cast straight into attribute flags, and XData and IniData
                    // bits are added so the gallery can return a format that matches the data
                    // available.
                    GalleryAttrFlag attrFlags = (GalleryAttrFlag)hitType;
                    if (hasX)
                        attrFlags |= GalleryAttrFlag.XData;
                    if (useIniValues)
                        attrFlags |= GalleryAttrFlag.IniData;
                    format = (string)seriesAttributes.GalleryType.GetAttr((int)seriesAttributes.Gallery, GalleryAttribute.InfoString, (int)attrFlags, null);
                }
                else
                {
                    string maskKey;
                    // Precedence is Percentage, then Ini, then XY, then Between, then Default.
                    if ((galleryProp & GalleryProp.Percentage) != 0)
                        maskKey = "Mask.Percentage";
                    else if (useIniValues)
                        maskKey = "Mask.Ini";
                    else if (hasX)
                        maskKey = "Mask.XY";
                    else if (hitType == HitType.Between)
                        maskKey = "Mask.Between";
                    else
                        maskKey = "Mask.Default";
                    format = LookupResource(maskKey);
                }
            }

            object seriesPaint = seriesAttributes.GalleryType.GetAttr((int)seriesAttributes.Gallery, GalleryAttribute.NumSeriesPaint, null, null);
            // This is the number of series the gallery paints together, falling back to
            // RequiredSeries when the attribute is null; digit suffixes on escapes index within a
            // group of this size.
            int seriesPerGroup = seriesPaint != null ? (int)seriesPaint : seriesAttributes.RequiredSeries;

            // Totals start as Hidden and are computed only on the first %p/%t or %P/%T, then
            // reused for the rest of the string.
            double seriesTotal = Hidden;
            double pointTotal = Hidden;
            double seriesMin, seriesMax, pointMin, pointMax;
            // Each repeated use of the same escape reads the next point, wrapping modulo points;
            // with 5 points and point 4, the first %v reads point 4 and the second reads point 0.
            int valueIndex = 0, xIndex = 0, iniIndex = 0, legendIndex = 0, altLegendIndex = 0;
            int index = 0;
            int length = format.Length;
            bool multipleGalleries = globalAttributes.HasMultiFlag(MultiFlag.Gallery);
            int points = data.Points;
            int groupStart = -1;
            int originalSeries = series;
            StringBuilder builder = new StringBuilder(128);

            while (index < length)
            {
                bool skipSeparators = false;
                char c = format[index];
                if (c != '%')
                {
                    // When lineBreak is given, each '\n' in the format is replaced by it.
                    if (lineBreak != null && c == '\n')
                        builder.Append(lineBreak);
                    else
                        builder.Append(c);
                }
                else
                {
                    index++;
                    // A '%' at the very end reads '\0', which falls to the default case and
                    // appends nothing.
                    c = index < length ? format[index] : '\0';
                    // Lowercase hex digits are not escape letters; the default case turns them
                    // back into literal text.
                    bool isHexDigit = (c >= '0' && c <= '9') || (c >= 'a' && c <= 'f');
                    // Series is reset for each escape, so a digit suffix only affects the escape
                    // it follows.
                    series = originalSeries;

                    // A digit after the escape letter, as in "%v2", selects a series within the
                    // current group.
                    if (!isHexDigit && index + 1 < length)
                    {
                        char digit = format[index + 1];
                        if (char.IsDigit(digit))
                        {
                            if (groupStart == -1)
                            {
                                if (!multipleGalleries)
                                {
                                    // For example, with series 5 and seriesPerGroup 2, groupStart
                                    // is 4, so "%v2" gives offset 1 and reads series 5.
                                    groupStart = series / seriesPerGroup * seriesPerGroup;
                                }
                                else
                                {
                                    // With several galleries, the group start walks back while
                                    // each preceding series uses the same gallery.
                                    groupStart = series;
                                    while (groupStart > 0 && GetSeriesAttributes(groupStart - 1).Gallery == gallery)
                                        groupStart--;
                                }
                            }

                            int offset = digit - '1';
                            index++;
                            // An offset past the group size ends the text early and returns what
                            // has been built so far.
                            if (offset >= seriesPerGroup)
                                return builder.ToString();

                            series = groupStart + offset;
                            // Counters are reset so that a suffixed escape starts at the hovered
                            // point of the chosen series.
                            valueIndex = xIndex = iniIndex = legendIndex = altLegendIndex = 0;
                        }
                    }

                    string text = null;
                    double value = Hidden;
                    ValueFormat valueFormat = formatY;
                    bool isText = false;
                    ILabelCollection labels;

                    switch (c)
                    {
                        case '%':
                            builder.Append('%');
                            break;

                        case 'i':
                            if (useIniValues)
                            {
                                // Values are divided by the axis ScaleUnit; when ini values are
                                // not used, value stays Hidden and nothing is appended.
                                value = data.YFrom[series, (point + iniIndex) % points] / axisY.ScaleUnit;
                                iniIndex++;
                            }
                            break;

                        case 'k':
                            isText = true;
                            // 'k' and 'l' differ only in the flag passed to GetValuesLegend, and
                            // their counters advance even when no labels exist.
                            labels = data.GetValuesLegend(true);
                            if (labels != null)
                                text = labels[(point + altLegendIndex) % points];
                            altLegendIndex++;
                            break;

                        case 'l':
                            isText = true;
                            labels = data.GetValuesLegend(false);
                            if (labels != null)
                                text = labels[(point + legendIndex) % points];
                            legendIndex++;
                            break;

                        case 'p':
                        case 't':
                            if (DataValues.IsHiddenValue(seriesTotal))
                                seriesTotal = data.GetSeriesTotal(series, out seriesMin, out seriesMax);
                            if (c == 't')
                            {
                                value = seriesTotal;
                            }
                            else
                            {
                                // A zero series total yields 0 instead of dividing by zero; the
                                // percent is appended directly with percentFormat, so value stays
                                // Hidden.
                                double percent = seriesTotal == 0d ? 0d : data.Y[series, point] / seriesTotal * 100d;
                                builder.Append(percent.ToString(percentFormat, culture));
                            }
                            break;

                        case 's':
                            isText = true;
                            // The series name comes from this label collection, indexed by series.
                            labels = data.GetSeriesAttributes();
                            if (labels != null)
                                text = labels[series];
                            break;

                        case 'v':
                            value = data.Y[series, (point + valueIndex) % points] / axisY.ScaleUnit;
                            valueIndex++;
                            break;

                        case 'x':
                            if (hasX)
                            {
                                value = data.X[series, (point + xIndex) % points] / axisX.ScaleUnit;
                                valueFormat = formatX;
                                xIndex++;
                            }
                            break;

                        case 'L':
                            // Series-specific point text is tried first, then the point's
                            // attributes stored under series -1.
                            if (pointAttributes != null)
                            {
                                PointAttributes attributes = pointAttributes.GetAttributes(series, point);
                                if (attributes != null)
                                    text = attributes.Text;
                                if (text == null)
                                {
                                    attributes = pointAttributes.GetAttributes(-1, point);
                                    if (attributes != null)
                                        text = attributes.Text;
                                }
                            }
                            isText = true;
                            break;

                        case 'N':
                            // 'N' appends the point index and 'S' the series index, both as plain
                            // integers after clamping.
                            builder.Append(point);
                            break;

                        case 'P':
                        case 'T':
                            // The point total spans all series at this point and is also computed
                            // only once per call.
                            if (DataValues.IsHiddenValue(pointTotal))
                                pointTotal = data.GetPointTotal(point, out pointMin, out pointMax);
                            if (c == 'T')
                            {
                                value = pointTotal;
                            }
                            else
                            {
                                double percent = pointTotal == 0d ? 0d : data.Y[series, point] / pointTotal * 100d;
                                builder.Append(percent.ToString(percentFormat, culture));
                            }
                            break;

                        case 'S':
                            builder.Append(series);
                            break;

                        default:
                            if (isHexDigit)
                            {
                                // The '%' is written literally and index steps back, so the hex
                                // digit is emitted as ordinary text on the next pass.
                                builder.Append('%');
                                index--;
                            }
                            break;
                    }

                    if (isText)
                    {
                        // Empty text sets skipSeparators, so following newlines, spaces and dashes
                        // are dropped; "%s - %v" with no series name yields just the value.
                        if (!string.IsNullOrEmpty(text))
                            builder.Append(ChartHelpers.FormatInfoText(culture, text, flags));
                        else
                            skipSeparators = true;
                    }
                    else if (!DataValues.IsHiddenValue(value))
                    {
                        // Numbers are formatted by the axis ValueFormat, which is the X axis
                        // format only for 'x'.
                        builder.Append(valueFormat.FormatNumber(value));
                    }
                }

                // This steps past the literal or the escape letter; a digit suffix was already
                // consumed above.
                index++;
                if (skipSeparators)
                {
                    while (index < length)
                    {
                        char next = format[index];
                        if (next != '\n' && next != ' ' && next != '-')
                            break;
                        index++;
                    }
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Expired is checked first and leaves code null; every other case returns the flags as
        /// uppercase hex, so 26 gives "1A". Flags that are neither expired nor invalid, including
        /// none, yield "LicError".
        /// </summary>
        internal string GetLicenseStatus(out string code)
        {
            code = null;
            LicenseFlags flags = layoutManager.GetStoredFlags();
            int value = (int)flags;
            if ((flags & LicenseFlags.Expired) != 0)
                return "LicExpired";

            if ((flags & LicenseFlags.Invalid) != 0)
            {
                code = value.ToString("X", Culture);
                return "LicInvalid";
            }

            code = value.ToString("X", Culture);
            return "LicError";
        }

        internal static string GetResourceString(string name)
        {
            // A resource manager is created on each call, and the set is closed after the single
            // read; with tryParents true, lookup falls back through parent cultures.
            ResourceManager manager = CreateResourceManager("CfxStrings", null);
            ResourceSet set = manager.GetResourceSet(Thread.CurrentThread.CurrentUICulture, true, true);
            string text = set.GetString(name);
            set.Close();
            return text;
        }

        internal static string FormatResource(string name, params object[] args)
        {
            string format = GetResourceString(name);
            // The string is looked up with CurrentUICulture but formatted with CurrentCulture.
            return string.Format(Thread.CurrentThread.CurrentCulture, format, args);
        }

        private string LookupResource(string name)
        {
            string text = null;
            // Entries in the instance messages table override the local resources for the same
            // name.
            if (messages != null)
                text = (string)messages[name];
            if (text != null)
                return text;

            // localResources is loaded lazily on first use through EnsureStrings.
            if (localResources == null)
                EnsureStrings();
            return localResources.GetString(name);
        }
    }
}
