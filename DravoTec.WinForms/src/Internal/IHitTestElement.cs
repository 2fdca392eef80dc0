using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public interface IHitTestElement
    {
        HitType HitType { get; }
        object ContextData { get; }
    }
}
