using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text;
using DravoTec.WinForms;
using DravoTec.WinForms.Internal;
using SysaVo.WebForms.Internal;
using Xunit;

namespace Chart.Tests
{
    public class AxisTests
    {
        // Automatic scale: with ForceZero the scale reaches 0, then both ends go out to whole
        // steps of a 1-2-5 step near a tenth of the range. By hand: 3..47 -> 0..47, range 47,
        // 4.7 -> 5, 0..50. -12..88: range 100, step 10, -20..90. 103..147 without ForceZero:
        // range 44, 4.4 -> 5, 100..150. 7..7: one tenth of 7 on each side, 6.3..7.7, range 1.4,
        // 0.14 -> 0.2, 6.2..7.8. Log base 10, 3..470: 10^0..10^3.
        [Theory]
        [InlineData(3, 47, true, 0, 0, 50)]
        [InlineData(-12, 88, true, 0, -20, 90)]
        [InlineData(103, 147, false, 0, 100, 150)]
        [InlineData(7, 7, false, 0, 6.2, 7.8)]
        [InlineData(3, 470, false, 10, 1, 1000)]
        public void AutomaticScaleIsRounded(double min, double max, bool forceZero, double logBase, double expectedMin, double expectedMax)
        {
            AxisY axis = new AxisY();
            axis.ForceZero = forceZero;
            axis.LogBase = logBase;
            AxisData walker = new AxisTickCalculator(axis, null, 0);

            walker.ClampRange(ref min, ref max);

            Assert.Equal(expectedMin, min, 9);
            Assert.Equal(expectedMax, max, 9);
        }

        // The smallest step that fits the labels goes up to 1, 2 or 5 times a power of ten; the
        // minor step divides it in five, in four for steps starting with 2. By hand: 13 -> 20
        // (minor 5), 0.3 -> 0.5 (0.1), 7 -> 10 (2), 100 -> 100 (20).
        [Theory]
        [InlineData(13, 20, 5)]
        [InlineData(0.3, 0.5, 0.1)]
        [InlineData(7, 10, 2)]
        [InlineData(100, 100, 20)]
        public void StepIsRoundedWithMinorStep(double step, double expectedStep, double expectedMinor)
        {
            AxisData walker = new AxisTickCalculator(new AxisY(), null, 0);
            double minor = 0;

            walker.ComputeStep(100, ref step, ref minor);

            Assert.Equal(expectedStep, step, 9);
            Assert.Equal(expectedMinor, minor, 9);
        }

        [Fact]
        public void NoMinorStepWithoutAutoMinorStep()
        {
            AxisY axis = new AxisY();
            axis.Style &= ~AxisStyles.AutoMinorStep;
            AxisData walker = new AxisTickCalculator(axis, null, 0);
            double step = 13, minor = 1;

            walker.ComputeStep(100, ref step, ref minor);

            Assert.Equal(20, step);
            Assert.Equal(0, minor);
        }

        // Ticks fall on whole steps from the start; computed steps arrive negated. From 3 with
        // start 0 and step 5 the first tick is 5 (2 away), and every next tick is 5 further.
        [Fact]
        public void TicksWalkWholeStepsFromTheStart()
        {
            AxisData walker = new AxisTickCalculator(new AxisY(), null, 0);
            bool centered = false, hasData, isMajor;
            double next = 0;

            Assert.Equal(2, walker.GetNextLabelTick(3, 0, -5, ref centered), 9);
            Assert.Equal(5, walker.ProcessTicks(5, 100, out hasData, out isMajor, ref next), 9);
            Assert.False(hasData);
            Assert.True(isMajor);
        }

        // Labels shown as LorriRa sets them, en-US: N2 of 1234.5 is "1,234.50", C2 "$1,234.50",
        // f2 (Float, the same as None) "1234.50", P0 of 0.25 with the sign pattern "n%" is "25%".
        [Theory]
        [InlineData(AxisFormat.Number, 2, 1234.5, "1,234.50")]
        [InlineData(AxisFormat.Currency, 2, 1234.5, "$1,234.50")]
        [InlineData(AxisFormat.Float, 2, 1234.5, "1234.50")]
        [InlineData(AxisFormat.Percentage, 0, 0.25, "25%")]
        public void LabelsFormatNumbers(AxisFormat format, int decimals, double value, string expected)
        {
            ValueFormat valueFormat = new AxisY().LabelsFormat;
            valueFormat.Culture = new CultureInfo("en-US");
            valueFormat.Format = format;
            valueFormat.Decimals = decimals;

            Assert.Equal(expected, valueFormat.FormatNumber(value));
        }

        // Parsing a percentage drops the '%' and divides by 100: "25 %" is 0.25.
        [Fact]
        public void PercentageParsesBack()
        {
            ValueFormat valueFormat = new ValueFormat();
            valueFormat.Culture = new CultureInfo("en-US");
            valueFormat.Format = AxisFormat.Percentage;

            Assert.Equal(0.25, valueFormat.Parse("25 %"), 9);
        }

        // Settings loaded without a custom pattern drop the one set before: a file holding only
        // Format Number and Decimals 2 formats 1234.5 with N2, "1,234.50" (en-US), not with "0.0".
        [Fact]
        public void LoadingWithoutCustomFormat_FormatsWithThePreset()
        {
            ValueFormat valueFormat = new ValueFormat();
            valueFormat.Culture = new CultureInfo("en-US");
            valueFormat.CustomFormat = "0.0";
            MemoryStream xml = new MemoryStream(Encoding.UTF8.GetBytes("<ValueFormat><Format>Number</Format><Decimals>2</Decimals></ValueFormat>"));
            object persist = Activator.CreateInstance(typeof(DravoTec.WinForms.Chart).Assembly.GetType("DravoTec.WinForms.XmlNodePersist"), xml, valueFormat, CultureInfo.InvariantCulture);

            ((DravoTec.WinForms.Internal.IPersistable)valueFormat).Serialize(false, (DravoTec.WinForms.Internal.IPersistBase)persist);

            Assert.Equal("1,234.50", valueFormat.FormatNumber(1234.5));
        }

        // The grid's and the axis editor's numbers use the preset even under a custom pattern: a
        // date pattern "yyyy-MM-dd;x" has its ';' at 10, past the end of the preset "d".
        [Fact]
        public void InternalNumbersUseThePresetUnderALongDatePattern()
        {
            ValueFormat valueFormat = new ValueFormat();
            valueFormat.Culture = new CultureInfo("en-US");
            valueFormat.Format = AxisFormat.Date;
            valueFormat.CustomFormat = "yyyy-MM-dd;x";
            double day = new DateTime(2024, 3, 5).ToOADate();

            object text = typeof(ValueFormat).GetMethod("FormatNumberInternal", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(valueFormat, new object[] { day });

            Assert.Equal("3/5/2024", text);
            Assert.Equal("2024-03-05", valueFormat.FormatNumber(day));
        }

        // Counts the Repaint calls made on a stand-in chart.
        class RepaintCounter : RealProxy
        {
            public int Repaints;
            public RepaintCounter() : base(typeof(IAmbient)) { }
            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                if (call.MethodName == "Repaint") Repaints++;
                return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
            }
        }

        // Setting a custom pattern at run time asks the chart to repaint, so its labels show it.
        [Fact]
        public void SettingACustomFormatRepaintsTheChart()
        {
            RepaintCounter chart = new RepaintCounter();
            ValueFormat valueFormat = new ValueFormat();
            ((IRequiresAmbient)valueFormat).SetAmbient((IAmbient)chart.GetTransparentProxy());

            valueFormat.CustomFormat = "0.0";

            Assert.Equal(1, chart.Repaints);
        }

        [Fact]
        public void ResetMinAndMaxTurnAutomaticScaleBackOn()
        {
            AxisX axis = new AxisX();
            axis.Min = 5;
            axis.Max = 50;
            Assert.False(axis.AutoScale);

            axis.ResetMin();
            axis.ResetMax();

            Assert.True(axis.AutoScale);
            Assert.False(axis.ShouldSerializeMin());
            Assert.False(axis.ShouldSerializeMax());
        }

        // LorriRa names the X positions through Labels[i]; setting a label past the end fills the
        // gap with empty labels, which count as empty.
        [Fact]
        public void LabelsGrowToTheIndexSet()
        {
            AxisX axis = new AxisX();

            axis.Labels[2] = "C";

            Assert.Equal(3, axis.Labels.Count);
            Assert.Equal(1, axis.Labels.CountNotEmpty);
            Assert.Equal(string.Empty, axis.Labels[0]);
            Assert.Equal(string.Empty, axis.Labels[7]);
        }

        // Inserting a label in the middle counts it as one more non-empty label, whatever label
        // stood at its place: "A", "B" and "C" inserted between them are 3.
        [Fact]
        public void InsertedLabelIsCountedAsNew()
        {
            CustomGridLineCollection lines = new CustomGridLineCollection();
            lines.Add(new CustomGridLine(1, "A"));
            lines.Add(new CustomGridLine(2, "B"));
            Assert.Equal(2, ((ILabelCollection)lines).CountNotEmpty);

            lines.Insert(1, new CustomGridLine(3, "C"));

            Assert.Equal(3, ((ILabelCollection)lines).CountNotEmpty);
        }

        // The widest label is remembered by index, so a font change remeasures it alone. After
        // the second label is removed, the new font still measures the widest, whether it stood
        // in the middle or last.
        [Theory]
        [InlineData(2)]
        [InlineData(3)]
        public void WidestLabelIsFoundAfterARemoval(int widestAt)
        {
            const string widest = "Upper control limit";
            CustomGridLineCollection lines = new CustomGridLineCollection();
            lines.Add(new CustomGridLine(1, "A"));
            lines.Add(new CustomGridLine(2, "B"));
            lines.Add(new CustomGridLine(3, "C"));
            lines.Insert(widestAt, new CustomGridLine(4, widest));
            using (Bitmap bitmap = new Bitmap(10, 10))
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Font font = new Font(FontFamily.GenericSansSerif, 10))
            using (Font larger = new Font(FontFamily.GenericSansSerif, 20))
            {
                IGraphicsEx gx = new GraphicsEx(g, false);
                bool validatedAll;
                ((ILabelCollection)lines).GetTextExtent(gx, font, true, out validatedAll);

                lines.RemoveAt(1);
                Size extent = ((ILabelCollection)lines).GetTextExtent(gx, larger, true, out validatedAll);

                Assert.Equal((int)gx.MeasureString(widest, larger, 0, false).Width, extent.Width);
            }
        }

        // A rich-text label is measured for placement (GetTextBounds) before it is drawn; a colour
        // set in between draws the label in that colour, not with the measured layout's brush,
        // which the colour change disposed.
        [Fact]
        public void RichTextLabel_MeasuredThenRecoloured_DrawsInNewColour()
        {
            const string label = "<b>10</b> mg/L";
            using (Bitmap bitmap = new Bitmap(200, 40))
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Font font = new Font(FontFamily.GenericSansSerif, 14))
            using (DrawText text = new DrawText(Color.Black, StringAlignment.Near, StringAlignment.Near, DrawTextStyles.RichText))
            {
                g.Clear(Color.White);
                IGraphicsEx gx = new GraphicsEx(g, false);
                Rectangle bounds;
                text.GetTextBounds(gx, font, label, new Point(0, 0), out bounds);
                text.Color = Color.Red;
                Rectangle r = new Rectangle(0, 0, 200, 40);

                text.DrawString(gx, font, label, ref r);

                bool red = false;
                for (int x = 0; x < bitmap.Width && !red; x++)
                    for (int y = 0; y < bitmap.Height && !red; y++)
                    {
                        Color c = bitmap.GetPixel(x, y);
                        red = c.R > 200 && c.G < 80 && c.B < 80;
                    }
                Assert.True(red);
            }
        }
    }
}
