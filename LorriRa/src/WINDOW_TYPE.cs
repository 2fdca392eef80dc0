namespace LorriRa
{
    /// <summary>
    /// The three kinds of child window WindowGenerator creates.
    /// </summary>
    public enum WINDOW_TYPE
    {
        WORKSHEET,
        OUTPUT,
        GRAPH
    }
}
