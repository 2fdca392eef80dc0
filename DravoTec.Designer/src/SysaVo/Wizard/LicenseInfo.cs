namespace SysaVo.Wizard
{
    /// <summary>
    /// Licensed user as the design host reads it: user and company are filled by the host, serial
    /// and message from the product licence when the host has no serial.
    /// </summary>
    public class LicenseInfo
    {
        public string UserName;
        public string Company;
        public string Serial;
        public string Message;
    }
}
