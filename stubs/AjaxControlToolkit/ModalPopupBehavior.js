// Stand-in for the AjaxControlToolkit's ModalPopupBehavior client script: shows the popup element over a page-covering
// background at the given position (centred where it is -1; kept in the window as far as it fits) and hides both again.
Type.registerNamespace('AjaxControlToolkit');
AjaxControlToolkit.ModalPopupBehavior = function (element) {
    AjaxControlToolkit.ModalPopupBehavior.initializeBase(this, [element]);
    this._PopupControlID = null;
    this._BackgroundCssClass = null;
    this._DropShadow = false;
    this._xCoordinate = -1;
    this._yCoordinate = -1;
    this._popup = null;
    this._background = null;
};
AjaxControlToolkit.ModalPopupBehavior.prototype = {
    initialize: function () {
        AjaxControlToolkit.ModalPopupBehavior.callBaseMethod(this, 'initialize');
        this._popup = $get(this._PopupControlID);
        this._background = document.createElement('div');
        this._background.className = this._BackgroundCssClass || '';
        this._background.style.cssText = 'display:none;position:fixed;left:0;top:0;width:100%;height:100%;z-index:10000;background-color:#000;opacity:0.3';
        document.body.appendChild(this._background);
        this._popup.style.display = 'none';
        this._popup.style.position = 'fixed';
        this._popup.style.zIndex = 10001;
        this._popup.style.backgroundColor = '#fff';
    },
    show: function () {
        this._background.style.display = '';
        this._popup.style.display = '';
        // At its position (centred where it is -1), moved back into the window as far as it fits.
        var width = window.innerWidth - this._popup.offsetWidth, height = window.innerHeight - this._popup.offsetHeight;
        var x = this._xCoordinate >= 0 ? this._xCoordinate : width / 2, y = this._yCoordinate >= 0 ? this._yCoordinate : height / 2;
        this._popup.style.left = Math.max(0, Math.min(x, width)) + 'px';
        this._popup.style.top = Math.max(0, Math.min(y, height)) + 'px';
    },
    hide: function () {
        this._popup.style.display = 'none';
        this._background.style.display = 'none';
    },
    get_PopupControlID: function () { return this._PopupControlID; },
    set_PopupControlID: function (value) { this._PopupControlID = value; },
    get_BackgroundCssClass: function () { return this._BackgroundCssClass; },
    set_BackgroundCssClass: function (value) { this._BackgroundCssClass = value; },
    get_DropShadow: function () { return this._DropShadow; },
    set_DropShadow: function (value) { this._DropShadow = value; },
    get_X: function () { return this._xCoordinate; },
    set_X: function (value) { this._xCoordinate = value; },
    get_Y: function () { return this._yCoordinate; },
    set_Y: function (value) { this._yCoordinate = value; }
};
AjaxControlToolkit.ModalPopupBehavior.registerClass('AjaxControlToolkit.ModalPopupBehavior', Sys.UI.Behavior);
if (typeof (Sys) !== 'undefined') Sys.Application.notifyScriptLoaded();
