using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// Cluster and side-by-side position reached in one pane, kept while painting moves between
    /// panes.
    /// </summary>
    public struct PaneMarkInfo
    {
        public int nCluster;
        public int nSide;
    }
}
