/* A plain stand-in for the product's AjaxCoreUI client script, which is not rebuilt here: it defines
   only the client calls the server code writes, SysaVo.Ajax.<control>.create(...) (returning a plain
   object with the client id) and SysaVo.Ajax.FontDialog.initialize (filling FontDialog.htm's fields). */
var SysaVo = window.SysaVo || {};
SysaVo.Ajax = SysaVo.Ajax || {};
["ButtonControl", "CheckButton", "TextBox", "DropDownList", "NumericUpDown", "TimeSpanEdit",
 "DropDownButton", "DateTimePicker", "ImageButton"].forEach(function (name) {
    SysaVo.Ajax[name] = { create: function (clientId) { return { id: clientId }; } };
});
SysaVo.Ajax.FontDialog = {
    initialize: function (element, font) {
        var field = function (name) { return element.querySelector("[name=" + name + "]"); };
        font.fontFamilies.forEach(function (family) { field("family").add(new Option(family, family, false, family === font.family)); });
        field("size").value = font.size;
        field("bold").checked = font.isBold;
        field("italic").checked = font.isItalic;
        field("underline").checked = font.isUnderline;
    }
};
