namespace LorriRa
{
    /// <summary>
    /// Tells how an ITEMS entry is shown in a chart legend.
    /// </summary>
    public enum LEGENDTYPE
    {
        TITLE = 0,
        NAME_VALUE = 1,
        NAME_INT = 2,
        MESSAGE = 3,
        // The chart classes name the title entry differently; each is the entry AddTitle makes.
        TEXT_ONLY = TITLE,
        NAME = TITLE,
        BOLD = TITLE,
        BLANK_LINE = TITLE
    }

    /// <summary>
    /// One legend entry; type decides whether intValue or dataValue applies, and decimals sets how
    /// dataValue is rounded for display.
    /// </summary>
    public struct ITEMS
    {
        public string text;
        public int intValue;
        public int decimals;
        public double dataValue;
        public LEGENDTYPE type;
    }
}
