// The campaign monitor gadget's client script (CmoGadgetController's ClientScriptInitMethod): the list's Add and Edit
// links open their forms in the gadget, and the add, edit and delete forms are posted to their actions, whose answer
// (the list, or the form with its errors) the gadget shows.
var epi = window.epi || (window.epi = {});
epi.CmoGadget = {
    init: function (element, gadget) {
        element.addEventListener("click", function (e) {
            var link = e.target.closest("a[href]");
            if (link && element.contains(link)) {
                e.preventDefault();
                gadget.load(link.href);
            }
        });
        element.addEventListener("submit", function (e) {
            e.preventDefault();
            gadget.post(e.target);
        });
    }
};
