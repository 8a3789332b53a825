// The order gadget's client script (OrderGadgetController's ClientScriptInitMethod): its Index view gets the sales
// report (ShowReport) loaded into its report box, again every update interval (seconds) while it is shown; the settings
// form of its Configure action is posted to StoreConfiguration, which answers the Index view, or the form with its error.
var epi = window.epi || (window.epi = {});
epi.orderGadget = {
    init: function (element, gadget) {
        var timer = null;
        function showReport() {
            clearTimeout(timer);
            var view = element.querySelector(".epi-orderGadget");
            if (!view) {
                return;
            }
            gadget.load(gadget.url("ShowReport"), view.querySelector(".epi-orderGadget-report"), function () {
                timer = setTimeout(showReport, view.getAttribute("data-update-interval") * 1000);
            });
        }
        element.addEventListener("submit", function (e) {
            e.preventDefault();
            gadget.post(e.target, null, showReport);
        });
        showReport();
    }
};
