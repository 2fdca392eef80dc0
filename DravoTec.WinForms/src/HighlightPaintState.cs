/*
 * Carries the brush, pen, font and text settings that one highlight paint uses, filled in by
 * ApplyPaintState. Dispose releases the brush and pen, and releases the font only when ownsFont is
 * set, because a font that was not created here is left alone.
 */
namespace DravoTec.WinForms {
  using System;
  using System.Drawing;

  using DravoTec.WinForms.Internal.Highlight;


  internal sealed class HighlightPaintState: IDisposable {
    public Brush brush;
    public Pen pen;
    public Font font;
    public Color textColor;
    public bool ownsFont;
    public IHighlightManager highlightManager;
    public bool dimText;

    public HighlightPaintState(IHighlightManager highlight) {
      this.highlightManager = highlight;
      // Text dimming is on until ApplyPaintState copies the DimText setting.
      this.dimText = true;
    }

    public void Dispose() {
      if (ownsFont) font.Dispose();
      if (brush != null) brush.Dispose();
      if (pen != null) pen.Dispose();
    }
  }
}
