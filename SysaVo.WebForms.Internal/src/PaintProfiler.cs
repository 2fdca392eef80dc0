using System.Diagnostics;

namespace SysaVo.WebForms.Internal {
    ///<summary>
    ///Profiles performance bottlenecks in GDI+
    ///</summary>
    public sealed class PaintProfiler  {

        /// <summary>
        /// All state is static, so one cycle's figures are shared by every caller in the app
        /// domain. Calls to these methods compile away unless DEBUGPAINT is defined where they are
        /// made.
        /// </summary>
        private static int rectangleFillCount;
        private static int rectangleDrawCount;
        private static int polygonFillCount;
        private static int polygonDrawCount;
        private static int brushCount;
        private static int penCount;
        private static Stopwatch cycleWatch;
        private static Stopwatch paintWatch;

        ///<summary>
        ///Starts time measurement for the current paint cycle
        ///</summary>
        [Conditional("DEBUGPAINT")]
        public static void Start() {
            // Each call starts a fresh cycle: counters return to zero and both watches are
            // replaced, dropping the previous cycle's times.
            rectangleFillCount = 0;
            rectangleDrawCount = 0;
            polygonFillCount = 0;
            polygonDrawCount = 0;
            brushCount = 0;
            penCount = 0;
            cycleWatch = new Stopwatch();
            cycleWatch.Start();
            // Created stopped, so rendering time counts only between StartPaint and EndPaint.
            paintWatch = new Stopwatch();
        }

        ///<summary>
        ///Stops time measurement for the current paint cycle
        ///</summary>
        [Conditional("DEBUGPAINT")]
        public static void End() {
            // The watches exist only after Start, so End must follow Start.
            cycleWatch.Stop();
            paintWatch.Stop();
        }

        ///<summary>
        ///Counts the number of Brush objects created in the current run cycle
        ///</summary>
        [Conditional("DEBUGPAINT")]
        public static void NewBrush() {
            brushCount++;
        }

        ///<summary>
        ///Counts the number of Pen obejcts created in the current run cycle
        ///</summary>
        [Conditional("DEBUGPAINT")]
        public static void NewPen() {
            penCount++;
        }

        ///<summary>
        ///Counts the number of RectangleFill calls in the current run cycle
        ///</summary>
        [Conditional("DEBUGPAINT")]
        public static void NewRectangleFill() {
            rectangleFillCount++;
        }

        ///<summary>
        ///Counts the number of RectangleDraw calls in the current run cycle
        ///</summary>
        [Conditional("DEBUGPAINT")]
        public static void NewRectangleDraw() {
            rectangleDrawCount++;
        }

        ///<summary>
        ///Counts the number of PolygonFill calls in the current run cycle
        ///</summary>
        [Conditional("DEBUGPAINT")]
        public static void NewPolygonFill() {
            polygonFillCount++;
        }

        ///<summary>
        ///Counts the number of PolygonDraw calls in the current run cycle
        ///</summary>
        [Conditional("DEBUGPAINT")]
        public static void NewPolygonDraw() {
            polygonDrawCount++;
        }


        ///<summary>
        ///Starts timer before RenderControl code is called
        ///</summary>
        [Conditional("DEBUGPAINT")]
        public static void StartPaint() {
            // Null until Start first runs. A stopped Stopwatch resumes when started, so several
            // StartPaint/EndPaint pairs add up: 5 ms and 3 ms give 8 ms.
            if (paintWatch != null)
                paintWatch.Start();
        }


        ///<summary>
        ///Stops timer after RenderControl code has completed
        ///</summary>
        [Conditional("DEBUGPAINT")]
        public static void EndPaint() {
            if (paintWatch != null)
                paintWatch.Stop();
        }
    }
}
