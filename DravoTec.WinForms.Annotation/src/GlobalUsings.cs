// The base library (012) declares these types in SysaVo.WebForms(.Internal); this part writes them
// as DravoTec.WinForms.Internal.X. One alias per type joins the names.
global using Command = SysaVo.WebForms.Command;
global using CommandStyles = SysaVo.WebForms.CommandStyles;
global using CommandEventHandler = SysaVo.WebForms.Internal.CommandEventHandler;
global using CommandEventNotify = SysaVo.WebForms.Internal.CommandEventNotify;
global using CommandsEventArgs = SysaVo.WebForms.Internal.CommandsEventArgs;
global using DrawItemCmdEventArgs = SysaVo.WebForms.Internal.DrawItemCmdEventArgs;
global using DrawItemCmdEventHandler = SysaVo.WebForms.Internal.DrawItemCmdEventHandler;
global using DrawItemCmdState = SysaVo.WebForms.Internal.DrawItemCmdState;
global using GraphicsEx = SysaVo.WebForms.Internal.GraphicsEx;
global using GraphicsRegion = SysaVo.WebForms.Internal.GraphicsRegion;
global using ICommandCollection = SysaVo.WebForms.Internal.ICommandCollection;
global using IGraphicsEx = SysaVo.WebForms.Internal.IGraphicsEx;
global using ILink = SysaVo.WebForms.Internal.ILink;
global using IToolBar = SysaVo.WebForms.Internal.IToolBar;
global using MeasureItemCmdEventArgs = SysaVo.WebForms.Internal.MeasureItemCmdEventArgs;
global using MeasureItemCmdEventHandler = SysaVo.WebForms.Internal.MeasureItemCmdEventHandler;
