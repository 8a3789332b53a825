// The catalog node browser property's client script (CatalogNodeBrowserProperty): its browse button opens the node
// browser page, which on OK or "No node" leaves the chosen node's name and code in its window's returnValue and closes;
// the name goes into the property's shown box and the code into its hidden box, which the page posts and saves.
function BrowserButtonClick(browserUrl, nodeCode, nameBoxId, codeBoxId) {
    var browser = window.open(browserUrl, "CatalogNodeBrowser", "width=500,height=600,resizable=yes,scrollbars=yes");
    if (!browser) {
        return;
    }
    var page = null;
    // Each page the browser window shows (its postbacks load new ones) tells on leaving whether a node was chosen.
    var watch = setInterval(function () {
        if (browser.closed) {
            clearInterval(watch);
            return;
        }
        try {
            if (browser.document !== page && browser.document.readyState === "complete") {
                page = browser.document;
                browser.addEventListener("pagehide", function () {
                    var chosen = browser.returnValue;
                    if (chosen) {
                        document.getElementById(nameBoxId).value = chosen.name;
                        document.getElementById(codeBoxId).value = chosen.code;
                    }
                });
            }
        } catch (e) {
        }
    }, 100);
}
