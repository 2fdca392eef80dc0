using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    // State of one axis while it is measured and painted; built by Axis.BuildPaintInfo and passed by ref
    // through the grid, tick and label painting.
    public struct AxisPaintInfo
    {
        public IGraphicsEx gx;
        public bool is3D;
        public AxisPaint axisPaintRet;
        public bool bAxis2;
        public bool bHorz;
        public bool scrollBarVisible;
        public bool bEmbeddedScroll;
        public bool bFirstInGroup;
        public int nGap;
        public int nSeparation;
        public int nWall;
        public int nTick;
        public bool rightAligned;
        public int zAxis;
        public int nRectangleIndex;
        public int xyAxis;
        public int sizeTitle;
        public bool useTwoLevels;
        public bool clipped;
        public int iDir;
        public ILabelCollection pLabel;
        public Size szLabel;
        public Rectangle rcLabel;
        public bool hasLabels;
        public int labelPixels;
        public int lastLabelIndex;
        public int labelOffset;
        public double paintMin;
        public int xGap;
        public int yGap;
        public double gridOffset;
        public double dataOffset;
        public int adjustedSize;
        public StringAlignment alignment;
        public StringAlignment lineAlignment;
        public HighlightState highlightGridState;
        public bool back;
        public AxisSection axisSection;
        public int xAct;
        public int yAct;
    }
}
