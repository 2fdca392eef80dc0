/*
 * Contract for painting menu items: one call measures an item and another draws it, with highlight
 * flags. The delegates type the measure and render events.
 */
using System.Drawing;

namespace SysaVo.WebForms.Internal
{
    public delegate void MeasureItemCmdEventHandler(object sender, MeasureItemCmdEventArgs e);

    public delegate void RenderItemCmdEventHandler(object sender, RenderItemCmdEventArgs e);

    public interface IMenuItemPaint
    {
        /// <summary>
        /// Supplies the image to use, with its width and height.
        /// </summary>
        void SetImage(Image img, int wImg, int hImg);
        void OnMeasureItem(MeasureItemCmdEventArgs e, CommandPaintFlags flags, IContextMenuItem menuItem);
        void OnDrawItem(DrawItemCmdEventArgs e, CommandPaintFlags flags, HiliteFlags hiliteFlags, IContextMenuItem menuItem);
        /// <summary>
        /// Hit test telling whether location falls on the item's right icon.
        /// </summary>
        bool InsideRightIcon(IContextMenuItem item, Point location);
    }
}
