/* A plain stand-in for the product's AjaxMenus client script, which is not rebuilt here: it defines
   only the client name the server code writes (the context menu behaviour), doing nothing. */
var SysaVo = window.SysaVo || {};
SysaVo.Ajax = SysaVo.Ajax || {};
SysaVo.Ajax.ContextMenuBehavior = function (element, data) { };
