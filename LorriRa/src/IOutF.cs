/*
 * Declares three printing calls, each with a signature that IOutputFormatter also declares
 * unchanged.
 */
namespace LorriRa
{
    public interface IOutF
    {
        void PrintBlankLine(int width);

        void PrintHeaderTitle(int left_cells, int Title_Cells, string TitleStr);

        void PrintHeaderLine(int left_cells, int title_cells, string DescriptionStr, string SelectedValueStr);
    }
}
