/*
 * Contract for one command: its state and style flags, sub-commands, image, text, id and position,
 * its script and postback setting, and how it adds its context menu sub-items.
 */
using System;
using System.Collections;
using System.Drawing.Imaging;
using System.Resources;
using System.Security;
using System.Security.Permissions;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;

using SysaVo.WebForms.Internal.Ajax;
using System.Security.Authentication;

namespace SysaVo.WebForms.Internal
{
  public interface ICommand
	{
    /// <summary>
    /// State and Style are flag sets from CommandStates and CommandStyles, so several bits can be
    /// set at once.
    /// </summary>
    CommandStates State { get; set; }
    CommandStyles Style { get; set; }
    ISubCommandList SubCommands { get; }
    int ImageIndex { get; set; }
    int SelectedItemIndex { get; set; }
    string Text { get; set; }
    string AlternateText { get; set; }
    int ID { get; }
    int Index { get; }
    bool Checked { get; set; }
    bool Enabled { get; set; }
    bool Visible { get; set; }
    ICommandCollection Commands { get; }
    int ParentIndex { get; set; }
    string ControlTypeName { get; set; }

    bool HasMenuSubItems { get; }
    int FixedMenuSize { get; set; }
    string Script { get; set; }
    string GetImageId();
    /// <summary>
    /// Receives a mutable list of menu items, so sub-items are added to it in place rather than
    /// returned.
    /// </summary>
    void FillMenuSubItems(ICommandCollection cmds, IList<IContextMenuItem> menuItems, ICommandContext context);
    bool GeneratePostBack { get; set; }
    string ImageName { get; set; }
    Type AjaxResourcesType { get; set; }
	}
}
