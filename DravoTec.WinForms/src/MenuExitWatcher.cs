#region Using directives

using System.Windows.Forms;

#endregion

namespace DravoTec.WinForms
{
	/// <summary>A simple <b>Control</b> that redraws its owner chart when a menu loop ends</summary>
#if !Protected
	/// <exclude/>
#endif 
	internal sealed class MenuExitWatcher : Control
	{
        public MenuExitWatcher(ChartSurface owner)
        {
            m_owner = owner;
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);

            switch (m.Msg)
            {
                case WM_EXITMENULOOP:
                    m_owner.RedrawChart();
                    break;
            }
        }

        private const int WM_EXITMENULOOP = 0x0212;

        private ChartSurface m_owner;
    }
}
