/*
 * Declares the report-printing surface: blank, warning, message and suggestion lines; general
 * PrintLine overloads over an object array; data matrix tables; headings and header lines;
 * fixed-count column lines for two to seven and nine strings; and split two-title layouts. Layout
 * is passed as merge-cell int arrays and widths, and styling as System.Drawing FontStyle and Color
 * values plus char alignments.
 */
using System.Drawing;

namespace LorriRa
{
    public interface IOutputFormatter
    {
        void PrintBlankLine(int width);

        /// <summary>
        /// A blank line across the full twelve-cell report width.
        /// </summary>
        void PrintBlankLine();

        void PrintWarningLine(string WarningStr);

        /// <summary>
        /// Width, style, colour and alignment are given once for the whole message, unlike
        /// PrintLine, which can take them per value.
        /// </summary>
        void PrintMessageLine(int width, FontStyle fontStyle, Color color, char align, string MessageStr);

        void PrintSuggestion(string SuggestionStr);

        /// <summary>
        /// The fullest PrintLine: objArray is paired by position with the merge-cell, font-style,
        /// colour and alignment arrays. The two shorter overloads either drop the styling or give
        /// one style for every value.
        /// </summary>
        void PrintLine(
            object[] objArray,
            int[] mergeCellsArray,
            FontStyle[] fontStyleArray,
            Color[] foreColorArray,
            char[] alignArray);

        void PrintLine(object[] objArray, int[] mergeCellsArray, char[] alignArray);

        /// <summary>
        /// Overload with one font style, colour and alignment for every value.
        /// </summary>
        void PrintLine(object[] objArray, int[] mergeCellsArray, FontStyle fontStyle, Color foreColor, char align);

        /// <summary>
        /// The three matrix overloads all pass n and p beside dataMatrix and differ only in
        /// labelling: variable names alone, column plus row names, or a first-column title with row
        /// and variable names.
        /// </summary>
        void PrintDataMatrix(string TitleStr, int n, int p, string[] varNames, double[,] dataMatrix);

        void PrintDataMatrix(string TitleStr, int n, int p, string[] colNames, string[] rowNames, double[,] dataMatrix);

        void PrintDataMatrix(string TitleStr, int n, int p, string col_1_Title, string[] rowNames, string[] varNames,
                             double[,] dataMatrix);

        /// <summary>
        /// PrintHeading always takes a merge count and may add a colour; PrintSubHeading takes
        /// either neither of them or both.
        /// </summary>
        void PrintHeading(string header, int mergeCells, Color foreColor);

        void PrintHeading(string header, int mergeCells);

        void PrintSubHeading(string subHeader);

        void PrintSubHeading(string subHeader, int mergeCells, Color foreColor);

        /// <summary>
        /// The two-string overload takes no cell counts; the four-argument one adds left and title
        /// cell counts and matches IOutF's signature, as PrintHeaderTitle also does.
        /// </summary>
        void PrintHeaderLine(string DescriptionStr, string SelectedValueStr);

        void PrintHeaderTitle(int left_cells, int Title_Cells, string TitleStr);

        void PrintHeaderLine(int left_cells, int title_cells, string DescriptionStr, string SelectedValueStr);

        void PrintTitleLine(int width, string TitleStr);

        /// <summary>
        /// Each fixed-count line takes a merge-cells array followed by one string per column, so
        /// the caller chooses the overload by column count.
        /// </summary>
        void PrintTwoColumnLine(int[] mergeCells_Array, string DescriptionStr, string value);

        void PrintThreeColumnLine(int[] mergeCells_Array, string DescriptionStr, string value1, string value2);

        void PrintFourColumnLine(int[] mergeCells_Array, string column1, string column2, string column3, string column4);

        void PrintFiveColumnLine(
            int[] mergeCells_Array,
            string column1,
            string column2,
            string column3,
            string column4,
            string column5);

        void PrintSixColumnLine(int[] mergeCells_Array, string column1, string column2, string column3, string column4,
                                string column5, string column6);

        void PrintSevenColumnLine(
            int[] mergeCells_Array,
            string column1,
            string column2,
            string column3,
            string column4,
            string column5,
            string column6,
            string column7);

        void PrintNineColumnLine(
            int[] mergeCells_Array,
            string column1,
            string column2,
            string column3,
            string column4,
            string column5,
            string column6,
            string column7,
            string column8,
            string column9);

        /// <summary>
        /// The CR variants take exactly the same parameters as the plain five- and six-column
        /// lines, so only the method name selects between them.
        /// </summary>
        void PrintFiveColumnLineCR(int[] mergeCells_Array, string column1, string column2, string column3, string column4,
                                   string column5);

        void PrintSixColumnLineCR(int[] mergeCells_Array, string column1, string column2, string column3, string column4,
                                  string column5,
                                  string column6);

        void PrintSplitTwoTitle_Title(int[] mergeCells_Array, string Title1, string Title2);

        void PrintSplitTwoTitle_Title(int[] mergeCells_Array, Color color1, string Title1, Color color2, string Title2);

        void PrintSplitTwoTitle_Title(int[] mergeCells_Array, char align1, Color color1, string Title1, char align2,
                                      Color color2,
                                      string Title2);

        void PrintSplitTwoColumnTitle(int[] mergeCells_Array, string column1, string column2, string Title2);

        /// <summary>
        /// This overload and the next differ only in a Color versus a FontStyle parameter before
        /// Title2, so the type of that argument picks the overload.
        /// </summary>
        void PrintSplitTwoColumnTitle(int[] mergeCells_Array, string column1, string column2, Color color,
                                      string Title2);

        void PrintSplitTwoColumnTitle(int[] mergeCells_Array, string column1, string column2, FontStyle font,
                                      string Title2);

        void PrintSplitTwoTitleColumn(int[] mergeCells_Array, string Title1, string column3, string column4);

        void PrintSplitTwoTitleColumn(int[] mergeCells_Array, Color color, string Title1, string column3,
                                      string column4);

        void PrintSplitTwoBothColumns(int[] mergeCells_Array, string column1, string column2, string column3,
                                      string column4);

        void PrintSplitTwoBothColumns(int[] mergeCells_Array, Color color12, string column1, string column2,
                                      Color color34, string column3, string column4);

        /// <summary>
        /// Takes six strings, unlike the other split-two methods, which take two to four.
        /// </summary>
        void PrintSplitTwo_TwoColumns(int[] mergeCells_Array, string column1, string column2, string column3,
                                      string column4, string column5, string column6);
    }
}
