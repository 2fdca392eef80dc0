/*
 * Declares an external command context that exposes its command collection, and the read view of
 * one context menu item, whose members match the ContextMenuItem payload.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Web;
using System.Security.Permissions;

using SysaVo.WebForms.Internal.Ajax;
using System.Web.UI;

namespace SysaVo.WebForms.Internal
{
  public interface IExternalCommandContext : ICommandContext
  {
    ICommandCollection Commands { get; }
  }

  public interface IContextMenuItem
  {
    bool Visible { get; set;}
    bool Selected { get; set;}
    int ID { get;}
    string ControlTypeName { get;}
    bool CloseOnClick { get;}
    string Text { get;}
    string AlternateText { get;}
    /// <summary>
    /// Only Menu, ForceList, Visible and Selected are settable; the rest are read-only.
    /// </summary>
    ContextMenu Menu { get; set;}
    int ImageIndex { get;}
    bool AfterSeparator { get;}
    MenuItemRightImageMode RightImageMode { get;}
    /// <summary>
    /// The right image is offered both as an image strip and as a URL, with its size.
    /// </summary>
    Image RightImageStrip { get;}
    string RightImageStripUrl { get;}
    Size RightImageSize { get;}
    bool Checked { get;}
    bool ForceList { get; set;}
    bool ServerAction { get; }
    bool IsTitle { get; }
    string ImageID { get; }
    string ImageUrl { get; }
    Type ServerHandlerType { get; }
    ExecutionMethod ExecutionMethod { get; }
  }
}
