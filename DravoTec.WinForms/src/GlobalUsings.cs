// The base library (012) declares these types in SysaVo.WebForms(.Internal); the chart writes them
// as DravoTec.WinForms.Internal.X. One alias per type joins the names. This file also covers the
// adornment sources (004), which compile into this assembly.
// IPersistable, IPersistBase, ILinkHost and IPaintDCHost are not aliased: the chart has its own
// (DravoTec.WinForms.Internal), written against its UI objects rather than 012's web hot spots.
global using Command = SysaVo.WebForms.Command;
global using CommandStyles = SysaVo.WebForms.CommandStyles;
global using DataReader = SysaVo.WebForms.Internal.DataReader;
global using CommandEventHandler = SysaVo.WebForms.Internal.CommandEventHandler;
global using CommandEventNotify = SysaVo.WebForms.Internal.CommandEventNotify;
global using CommandMenuFlags = SysaVo.WebForms.Internal.CommandMenuFlags;
global using CommandPaint = SysaVo.WebForms.Internal.CommandPaint;
global using CommandPaintFlags = SysaVo.WebForms.Internal.CommandPaintFlags;
global using CommandPaintStyle = SysaVo.WebForms.Internal.CommandPaintStyle;
global using CommandStates = SysaVo.WebForms.Internal.CommandStates;
global using CommandsEventArgs = SysaVo.WebForms.Internal.CommandsEventArgs;
global using DrawItemCmdEventArgs = SysaVo.WebForms.Internal.DrawItemCmdEventArgs;
global using DrawItemCmdEventHandler = SysaVo.WebForms.Internal.DrawItemCmdEventHandler;
global using GraphicsEx = SysaVo.WebForms.Internal.GraphicsEx;
global using DrawItemCmdState = SysaVo.WebForms.Internal.DrawItemCmdState;
global using HiliteFlags = SysaVo.WebForms.Internal.HiliteFlags;
global using ICommand = SysaVo.WebForms.Internal.ICommand;
global using ICommandCollection = SysaVo.WebForms.Internal.ICommandCollection;
global using ICommandContext = SysaVo.WebForms.Internal.ICommandContext;
global using ICommandPaint = SysaVo.WebForms.Internal.ICommandPaint;
global using ICommandUI = SysaVo.WebForms.Internal.ICommandUI;
global using IGraphicsEx = SysaVo.WebForms.Internal.IGraphicsEx;
global using ILicense = SysaVo.WebForms.Internal.ILicense;
global using ILink = SysaVo.WebForms.Internal.ILink;
global using IListPersist = SysaVo.WebForms.Internal.IListPersist;
global using ImageAttributes = SysaVo.WebForms.Internal.ImageAttributes;
global using IPainter = SysaVo.WebForms.Internal.IPainter;
global using ISubCommandList = SysaVo.WebForms.Internal.ISubCommandList;
global using IToolBar = SysaVo.WebForms.Internal.IToolBar;
global using IUIPaint = SysaVo.WebForms.Internal.IUIPaint;
global using MeasureItemCmdEventArgs = SysaVo.WebForms.Internal.MeasureItemCmdEventArgs;
global using MeasureItemCmdEventHandler = SysaVo.WebForms.Internal.MeasureItemCmdEventHandler;
global using RenderItemCmdEventArgs = SysaVo.WebForms.Internal.RenderItemCmdEventArgs;
global using RenderItemCmdEventHandler = SysaVo.WebForms.Internal.RenderItemCmdEventHandler;
global using SmoothFlags = SysaVo.WebForms.Internal.SmoothFlags;
