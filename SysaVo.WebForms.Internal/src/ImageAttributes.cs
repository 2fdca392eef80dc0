/*
 * Wraps a System.Drawing ImageAttributes instance and forwards the color matrix, wrap mode, color
 * key and remap table calls to it. It also remembers the last color matrix passed in, so that
 * matrix can be read back through Matrix.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SysaVo.WebForms.Internal {


    ///<summary>
    ///Wraps ImageAttributes object to use ColorMatrixFlags for debugging
    ///</summary>
    public sealed class ImageAttributes : IDisposable {
        private System.Drawing.Imaging.ImageAttributes attributes;
        /// <summary>
        /// Stays null until SetColorMatrix is called, then holds only the most recent matrix,
        /// whatever flags or adjust type came with it.
        /// </summary>
        private System.Drawing.Imaging.ColorMatrix matrix;

        public ImageAttributes() {
            attributes = new System.Drawing.Imaging.ImageAttributes();
        }

        public System.Drawing.Imaging.ImageAttributes Attributes {
            get { return attributes; }
        }

        public System.Drawing.Imaging.ColorMatrix Matrix {
            get { return matrix; }
        }


        public void SetColorMatrix(System.Drawing.Imaging.ColorMatrix matrix, System.Drawing.Imaging.ColorMatrixFlag flags, System.Drawing.Imaging.ColorAdjustType type) {
            attributes.SetColorMatrix(matrix, flags, type);
            // Stored after the forwarded call, so if that call throws, Matrix keeps its previous
            // value.
            this.matrix = matrix;
        }

        public void SetWrapMode(WrapMode mode) {
            attributes.SetWrapMode(mode);
        }

        public void SetColorKey(Color colorLow, Color colorHigh) {
            attributes.SetColorKey(colorLow,colorHigh);
        }

        public void SetRemapTable(System.Drawing.Imaging.ColorMap[] map) {
            attributes.SetRemapTable(map);
        }


        public void Dispose() {
            attributes.Dispose();
        }
    }
}
