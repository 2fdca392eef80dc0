namespace LorriRa
{
    /// <summary>
    /// Null-hypothesis forms of the two-sample tests; the values are the form codes the option
    /// dialogs store in the *_FORM_CODE keys.
    /// </summary>
    public enum FORM
    {
        FORM_1 = 0,
        FORM_2 = 1,
        FORM_2_WITH_SUBDIFF = 2,
        TWO_SIDED = 3
    }
}
