// The client control of GridViewHeaderExtender: it keeps the settings that the server writes (the grid's styles, columns,
// heights and service); the grid keeps the header and the column widths it is rendered with.
Type.registerNamespace('Mediachase');
Mediachase.GridViewHeaderBehavior = function (element) {
    Mediachase.GridViewHeaderBehavior.initializeBase(this, [element]);
};
Mediachase.GridViewHeaderBehavior.prototype = {};
(function (prototype) {
    var names = ['divResizeProxy', 'gridStyleInfo', 'servicePath', 'contextKey', 'isEmpty', 'getCssFromColumn', 'dashboardMode',
        'headerHeight', 'bottomHeight', 'columnsInfo', 'paddingWidth', 'percentWidth', 'layoutResizeEnable'];
    for (var i = 0; i < names.length; i++)
        (function (name) {
            prototype['get_' + name] = function () { return this['_' + name]; };
            prototype['set_' + name] = function (value) { this['_' + name] = value; };
        })(names[i]);
})(Mediachase.GridViewHeaderBehavior.prototype);
Mediachase.GridViewHeaderBehavior.registerClass('Mediachase.GridViewHeaderBehavior', Sys.UI.Control);
if (typeof (Sys) !== 'undefined') Sys.Application.notifyScriptLoaded();
