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

        /// <summary>Writes Data as JSON, and the range of its items as the Content-Range header.</summary>
        public override void ExecuteResult(ControllerContext context)
        {
            var response = context.HttpContext.Response;
            response.ContentType = "application/json";
            if (Range != null)
            {
                response.AddHeader("Content-Range", "items " + Range.Start + "-" + Range.End + "/" + Range.Total);
            }
            response.Write(new JavaScriptSerializer().Serialize(Data));
        }
    }
}
