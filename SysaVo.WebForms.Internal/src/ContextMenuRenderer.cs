/*
 * Three enums: graphics item kinds, capability values and a single paint flag.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SysaVo.WebForms.Internal
{
  public enum GraphicsItem
  {
    BrushForPen = 1,
    OpacityMask = 2
  }

  public enum GraphicsCapabilities
  {
    FixedBrushes = 1,
    NonSolidPenIssue = 2
  }

  public enum GraphicsPaintFlags
  {
    UseEffects = 0x01
  }
}
