/*
 * Contract for a command painter: it syncs with system settings, takes an image, measures, draws
 * and paints commands, and reports its sizes and gaps.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Drawing.Design;
using System.Resources;
using System.Security;
using System.Web;
using System.Web.Caching;

namespace SysaVo.WebForms.Internal
{
	/// <summary>
	/// Disposable, so whoever creates a painter should dispose it.
	/// </summary>
	public interface ICommandPaint : IDisposable
	{
    void SyncSystem(bool menu, CommandStyles cmdStyle);
    void SetImage(Image img, int wImg, int hImg);
    /// <summary>
    /// The rectangle and the CommandPaint value are passed by ref, so Paint can change both for the
    /// caller.
    /// </summary>
    void Paint(ICommandCollection cmds, IGraphicsEx gx, ref Rectangle r, CommandPaintFlags flags, ICommand cmd, HiliteFlags hiliteFlags, ref CommandPaint cmdPaint, int nCmd, int nExtra, string getImageMethod);
    void OnMeasureItem(ICommandCollection cmds, MeasureItemCmdEventArgs e, CommandPaintFlags flags, ICommand cmd, int nCmd);
    void OnDrawItem(ICommandCollection cmds, DrawItemCmdEventArgs e, CommandPaintFlags flags, ICommand cmd, int nCmd);
    int ListGapText { get; }
    Size SizeFull { get; }
    Size SizeGap { get; }
    int SeparatorGap { get; }
    int SelectorBox { get; }
    Font Font { get; set; }
		CommandPaintStyle Style { get; set; }
	}
}
