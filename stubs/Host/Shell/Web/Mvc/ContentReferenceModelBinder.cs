// Stands in for the CMS host framework: binds an action's content reference from its request value ("12", "12_3"),
// or null when the request has none.
using System.Web.Mvc;
using EPiServer.Core;

namespace EPiServer.Shell.Web.Mvc
{
    public class ContentReferenceModelBinder : IModelBinder
    {
        public object BindModel(ControllerContext controllerContext, ModelBindingContext bindingContext)
        {
            var value = bindingContext.ValueProvider.GetValue(bindingContext.ModelName);
            if (value == null || string.IsNullOrEmpty(value.AttemptedValue))
            {
                return null;
            }
            bindingContext.ModelState.SetModelValue(bindingContext.ModelName, value);
            return ContentReference.Parse(value.AttemptedValue);
        }
    }
}
