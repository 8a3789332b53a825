// The client control of JsTreePanel (JsTreePanel.cs): a tree of the nodes that its tree source (treeSourceUrl) writes as
// JSON (JsonTreeNode: id, text, icon, iconCls, cls, href, hrefTarget, leaf, expanded, children, type). A node that comes
// with its children shows them; another one that is no leaf asks the source for them when it is opened, posting its id
// ("node") and its type ("type"). Without a visible root (rootVisible) the root's children are the tree's first level.
// A click on a node's text selects it, raises the nodeClick event (handlers get the tree and the node) and follows the
// node's href; the script afterRenderScript runs once the first level is shown.
Type.registerNamespace('Mediachase');
Mediachase.JsTreePanel = function (element) {
    Mediachase.JsTreePanel.initializeBase(this, [element]);
    this._selected = null;
};
Mediachase.JsTreePanel.prototype = {
    initialize: function () {
        Mediachase.JsTreePanel.callBaseMethod(this, 'initialize');
        var element = this.get_element(), tree = this;
        if (this._bodyStyle)
            element.style.cssText += ';' + this._bodyStyle;
        if (this._showBorder)
            element.style.border = '1px solid #99bbe8';
        if (this._autoScroll)
            element.style.overflow = 'auto';
        var list = document.createElement('ul');
        list.className = 'mcTree';
        element.appendChild(list);
        var root = { id: this._rootId, text: this._rootNodeText, icon: this._iconUrl, href: this._rootHrefCommand, hrefTarget: this._rootHrefTarget, expanded: true };
        var rendered = function () {
            if (tree._afterRenderScript)
                eval(tree._afterRenderScript);
        };
        if (this._rootVisible) {
            this._addNode(list, root);
            rendered();
        }
        else
            this._loadChildren(root, list, rendered);
    },
    add_nodeClick: function (handler) { this.get_events().addHandler('nodeClick', handler); },
    remove_nodeClick: function (handler) { this.get_events().removeHandler('nodeClick', handler); },
    _loadChildren: function (node, list, done) {
        var tree = this;
        if (node.children) {
            for (var i = 0; i < node.children.length; i++)
                this._addNode(list, node.children[i]);
            if (done)
                done();
            return;
        }
        var request = new XMLHttpRequest();
        request.open('POST', this._treeSourceUrl, true);
        request.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
        request.onreadystatechange = function () {
            if (request.readyState !== 4)
                return;
            node.children = request.status === 200 && request.responseText ? eval('(' + request.responseText + ')') : [];
            tree._loadChildren(node, list, done);
        };
        request.send('node=' + encodeURIComponent(node.id || '') + '&type=' + encodeURIComponent(node.type || ''));
    },
    _addNode: function (list, node) {
        var tree = this, item = document.createElement('li'), children = null;
        item.className = 'mcTreeNode' + (node.cls ? ' ' + node.cls : '');
        var toggle = document.createElement('span');
        toggle.className = 'mcTreeToggle';
        item.appendChild(toggle);
        if (node.icon) {
            var icon = document.createElement('img');
            icon.src = node.icon;
            icon.className = node.iconCls || this._iconCss || '';
            item.appendChild(icon);
        }
        var text = document.createElement('a');
        text.href = '#';
        text.className = 'mcTreeText' + (this._nodeTextCss ? ' ' + this._nodeTextCss : '');
        text.innerHTML = node.text || '';
        text.onclick = function () {
            if (tree._selected)
                Sys.UI.DomElement.removeCssClass(tree._selected, 'mcTreeSelected');
            tree._selected = text;
            Sys.UI.DomElement.addCssClass(text, 'mcTreeSelected');
            var handler = tree.get_events().getHandler('nodeClick');
            if (handler)
                handler(tree, node);
            if (node.href && node.hrefTarget)
                window.open(node.href, node.hrefTarget);
            else if (node.href)
                location.href = node.href;
            return false;
        };
        item.appendChild(text);
        list.appendChild(item);
        if (node.leaf)
            return;
        var open = function (expanded) {
            if (expanded && !children) {
                children = document.createElement('ul');
                item.appendChild(children);
                tree._loadChildren(node, children, null);
            }
            if (children)
                children.style.display = expanded ? '' : 'none';
            toggle.innerHTML = expanded ? '&#9662;' : '&#9656;';
            toggle.onclick = function () { open(!expanded); };
        };
        open(!!node.expanded);
    }
};
(function (names) {
    for (var i = 0; i < names.length; i++)
        (function (name) {
            Mediachase.JsTreePanel.prototype['get_' + name] = function () { return this['_' + name]; };
            Mediachase.JsTreePanel.prototype['set_' + name] = function (value) { this['_' + name] = value; };
        })(names[i]);
})(['treeSourceUrl', 'blankImageUrl', 'folderId', 'rootId', 'iconUrl', 'rootNodeText', 'rootHrefCommand', 'rootHrefTarget',
    'nodeTextCss', 'iconCss', 'rootVisible', 'autoHeight', 'autoScroll', 'showBorder', 'bodyStyle', 'afterRenderScript']);
Mediachase.JsTreePanel.registerClass('Mediachase.JsTreePanel', Sys.UI.Control);
if (typeof (Sys) !== 'undefined') Sys.Application.notifyScriptLoaded();
