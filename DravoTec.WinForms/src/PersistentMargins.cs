/*
 * Printer page margins that can save and load their four edges through the IPersistable interface,
 * each stored under its edge name.
 */
namespace DravoTec.WinForms
{
    using System.Drawing.Printing;
    using DravoTec.WinForms.Internal;

    internal class PersistentMargins : System.Drawing.Printing.Margins, IPersistable
    {
        public PersistentMargins(int left, int top, int right, int bottom)
            : base(left, right, top, bottom)
        {
        }

        public PersistentMargins(System.Drawing.Printing.Margins margins) : base(margins.Left, margins.Right, margins.Top, margins.Bottom) { }

        #region IPersistable Members

        void IPersistable.Serialize(bool saving, IPersistBase persist)
        {
            // Each edge is copied to a local because a property cannot be passed by ref, then
            // written back after the call so that a load updates it. 50 is passed as the third
            // argument for every edge.
            int n = Left;
            persist.Serialize("Left", ref n, 50);
            Left = n;

            n = Right;
            persist.Serialize("Right", ref n, 50);
            Right = n;

            n = Top;
            persist.Serialize("Top", ref n, 50);
            Top = n;

            n = Bottom;
            persist.Serialize("Bottom", ref n, 50);
            Bottom = n;
        }

        #endregion IPersistable Members
    }
}
