using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// Objects that store their state through an IPersistBase; saving tells the direction.
    /// </summary>
    public interface IPersistable
    {
        void Serialize(bool saving, IPersistBase persist);
    }
}
