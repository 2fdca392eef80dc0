/* A plain stand-in for the product's AjaxCore client script, which is not rebuilt here: it defines
   only the client names the server code writes (the behaviours of Ajax/AjaxBehavior.cs), doing nothing. */
var SysaVo = window.SysaVo || {};
SysaVo.Ajax = SysaVo.Ajax || {};
SysaVo.Ajax.HighlightBehavior = function (element, data) { };
SysaVo.Ajax.ToolTipBehavior = function (element, data) { };
