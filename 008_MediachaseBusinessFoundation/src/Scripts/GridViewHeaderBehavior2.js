// The client control of GridViewHeaderExtender2, as GridViewHeaderBehavior.js is that of GridViewHeaderExtender: it keeps
// the settings that the server writes; the grid keeps the header and the column widths it is rendered with.
Type.registerNamespace('Mediachase');
Mediachase.GridViewHeaderBehavior2 = function (element) {
    Mediachase.GridViewHeaderBehavior2.initializeBase(this, [element]);
};
Mediachase.GridViewHeaderBehavior2.prototype = {};
(function (prototype) {
    var names = ['divResizeProxy', 'gridStyleInfo', 'servicePath', 'contextKey', 'isEmpty', 'getCssFromColumn', 'dashboardMode',
        'headerHeight', 'bottomHeight', 'columnsInfo', 'paddingWidth', 'percentWidth', 'layoutResizeEnable'];
    for (var i = 0; i < names.length; i++)
        (function (name) {
            prototype['get_' + name] = function () { return this['_' + name]; };
            prototype['set_' + name] = function (value) { this['_' + name] = value; };
        })(names[i]);
})(Mediachase.GridViewHeaderBehavior2.prototype);
Mediachase.GridViewHeaderBehavior2.registerClass('Mediachase.GridViewHeaderBehavior2', Sys.UI.Control);
if (typeof (Sys) !== 'undefined') Sys.Application.notifyScriptLoaded();
