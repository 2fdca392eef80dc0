using System;
using System.Globalization;
using System.Threading;
using ProLib;
using Xunit;

namespace ProLib.Tests
{
    // SForm: number formatting for the output grid, worked out by hand.
    public class FormattingTests
    {
        [Theory]
        [InlineData(0.05, "0.05")]
        [InlineData(12.34567, "12.346")]
        [InlineData(3.0, "3")]
        [InlineData(-2.5, "-2.5")]
        [InlineData(0.00012345, "1.23E-04")]
        [InlineData(double.NaN, "N/A")]
        public void Short_form_rounds_to_three_decimals(double v, string s)
        {
            Assert.Equal(s, SForm.get_String(false, v));
        }

        [Fact]
        public void Full_precision_reads_back_to_the_same_value()
        {
            double v = 1.0 / 3.0;
            Assert.Equal(v, double.Parse(SForm.get_String(true, v), CultureInfo.InvariantCulture));
            Assert.Equal("42", SForm.get_String(false, 42));
        }

        // F3 keeps trailing zeros: 0.1 prints as "0.100".
        [Fact]
        public void Fixed_decimal_forms()
        {
            Assert.Equal("0.100", SForm.get_Format_F3_String(0.1));
            Assert.Equal("2.346", SForm.get_Format_F3_String((double?)2.3456));
            Assert.Equal("2.35", SForm.get_F2_String(2.3456));
            Assert.Equal("2.3456", SForm.get_Format_F4_String(2.34561));
        }

        // Callers append "%" and some trim: " 95" + "%", "UTL with" + " 95" + "% Coverage".
        [Theory]
        [InlineData(0.95, " 95")]
        [InlineData(0.975, " 97.5")]
        [InlineData(0.9, " 90")]
        public void Confidence_coefficient_prints_as_a_percentage_with_a_leading_space(double cc, string s)
        {
            Assert.Equal(s, SForm.get_Confidence_Coefficient_String(cc));
            Assert.Equal(s, SForm.get_Coverage_String(cc));
        }

        // A decimal-comma locale must not change the report's numbers.
        [Fact]
        public void Formatting_ignores_the_machine_locale()
        {
            CultureInfo saved = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                Assert.Equal("0.05", SForm.get_String(false, 0.05));
                Assert.Equal("1.500", SForm.get_Format_F3_String(1.5));
                Assert.Equal(" 97.5", SForm.get_Confidence_Coefficient_String(0.975));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = saved;
            }
        }

        [Fact]
        public void File_name_parts_and_multiline_text()
        {
            Assert.Equal("xlsx", SForm.Get_File_Extension("/data/site.xlsx"));
            Assert.Equal("site", SForm.Get_Filename_Without_Extension("/data/site.xlsx"));
            Assert.True(SForm.isMultilineString("a\nb"));
            Assert.False(SForm.isMultilineString("ab"));
        }
    }
}
