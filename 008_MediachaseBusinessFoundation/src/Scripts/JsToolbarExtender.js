// The client control of JsToolbar (ToolBar.cs): the items that the server writes as a script array (each with its id, text,
// icon, tooltip and handler, a menu with its items; text items as Ext.Toolbar.TextItem) become buttons that run their
// handlers. The server's serializer writes the handlers' quotes as \u0027, which a script outside a string does not
// read: they are quotes again before the array is read.
Type.registerNamespace('Mediachase');
Mediachase.JsToolbar = function (element) {
    Mediachase.JsToolbar.initializeBase(this, [element]);
    this._toolbarItems = null;
    this._cssClassGeneral = null;
    this._blankImageUrl = null;
};
Mediachase.JsToolbar.prototype = {
    initialize: function () {
        Mediachase.JsToolbar.callBaseMethod(this, 'initialize');
        var Ext = { Toolbar: { TextItem: function (text) { this.html = text; }, Separator: function () { this.xtype = 'tbseparator'; } } };
        var element = this.get_element();
        if (this._cssClassGeneral)
            element.className = this._cssClassGeneral;
        this._addItems(element, eval('(' + this._toolbarItems.replace(/\\u0027/g, "'") + ')'));
    },
    _addItems: function (parent, items) {
        for (var i = 0; i < items.length; i++) {
            var item = items[i];
            if (item.html) {
                var text = document.createElement('span');
                text.innerHTML = item.html;
                parent.appendChild(text);
            }
            else if (item.xtype === 'tbseparator' || item.xtype === 'tbfill')
                parent.appendChild(document.createTextNode(' '));
            else
                parent.appendChild(this._button(item));
            if (item.menu)
                this._addItems(parent, item.menu);
        }
    },
    _button: function (item) {
        var button = document.createElement('button');
        button.type = 'button';
        if (item.id)
            button.id = this.get_element().id + '_' + item.id;
        if (item.cls)
            button.className = item.cls;
        if (item.tooltip)
            button.title = item.tooltip;
        if (item.icon) {
            var image = document.createElement('img');
            image.src = item.icon;
            button.appendChild(image);
        }
        button.appendChild(document.createTextNode(item.text || ''));
        if (item.handler)
            button.onclick = function () { item.handler.call(button, button); return false; };
        return button;
    },
    get_toolbarItems: function () { return this._toolbarItems; },
    set_toolbarItems: function (value) { this._toolbarItems = value; },
    get_cssClassGeneral: function () { return this._cssClassGeneral; },
    set_cssClassGeneral: function (value) { this._cssClassGeneral = value; },
    get_blankImageUrl: function () { return this._blankImageUrl; },
    set_blankImageUrl: function (value) { this._blankImageUrl = value; }
};
Mediachase.JsToolbar.registerClass('Mediachase.JsToolbar', Sys.UI.Control);
if (typeof (Sys) !== 'undefined') Sys.Application.notifyScriptLoaded();
