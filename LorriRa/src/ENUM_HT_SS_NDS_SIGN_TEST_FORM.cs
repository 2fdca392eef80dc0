namespace LorriRa
{
    /// <summary>
    /// Null-hypothesis forms of the one-sample Sign test with NDs; the values are the form codes
    /// stored in i_HT_SS_WND_SIGN_FORM_CODE (Form3 is Form 2 with a substantial difference, Form4
    /// the two-sided test).
    /// </summary>
    public enum ENUM_HT_SS_NDS_SIGN_TEST_FORM
    {
        Form1 = 0,
        Form2 = 1,
        Form3 = 2,
        Form4 = 3
    }
}
