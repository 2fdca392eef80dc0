using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public interface IToolTipTimer : IDisposable
    {
        void SetInterval(int interval, bool destroy);
        void Start();
        int Interval { get; set; }
    }
}
