// Stands in for the CMS host framework: the data a REST store action answers with, written as JSON.
using System.Web.Mvc;
using System.Web.Script.Serialization;

namespace EPiServer.Shell.Services.Rest
{
    public class RestResult : ActionResult
    {
        public object Data { get; set; }

        /// <summary>When set, the range of the items in Data.</summary>
        public ItemRange Range { get; set; }

        /// <summary>Writes Data as JSON.</summary>
        public override void ExecuteResult(ControllerContext context)
        {
            context.HttpContext.Response.ContentType = "application/json";
            context.HttpContext.Response.Write(new JavaScriptSerializer().Serialize(Data));
        }
    }
}
