// The base library (012) declares these types in SysaVo.WebForms(.Internal); this part writes them
// as DravoTec.WinForms.Internal.X. One alias per type joins the names.
global using Command = SysaVo.WebForms.Command;
global using CommandStyles = SysaVo.WebForms.CommandStyles;
global using CommandsEventArgs = SysaVo.WebForms.Internal.CommandsEventArgs;
global using ICommand = SysaVo.WebForms.Internal.ICommand;
global using ICommandCollection = SysaVo.WebForms.Internal.ICommandCollection;
global using IGraphicsEx = SysaVo.WebForms.Internal.IGraphicsEx;
global using IToolBar = SysaVo.WebForms.Internal.IToolBar;
global using GraphicsRegion = SysaVo.WebForms.Internal.GraphicsRegion;
