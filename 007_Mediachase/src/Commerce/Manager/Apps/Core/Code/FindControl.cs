/*
 * Finds ASP.NET controls by ID with a typed result, and provides a Repeater that appends an HTML
 * footer. FindControl first asks the starting control's own FindControl, then falls back to
 * FindChildControl, a depth-first walk of the whole Controls tree. McRepeater, just before
 * rendering, binds its data and then, when FooterHtml is set, adds a footer item holding a div
 * with that markup.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Mediachase.Commerce.Manager.Apps.Core.Code
{
    public static class ControlFinder
    {
        /// <summary>
        /// Find control in current control collection.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="startingControl">The starting control.</param>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        public static T FindControl<T>(Control startingControl, string id)
            where T : Control
        {
            // The cast gives null both when nothing is found and when the found control is not a
            // T, so either case goes on to the recursive search.
            T found = startingControl.FindControl(id) as T;

            if (found == null)
            {
                found = FindChildControl<T>(startingControl, id);
            }

            return found;
        }

        /// <summary>
        /// Finds the child control.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="startingControl">The starting control.</param>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        public static T FindChildControl<T>(Control startingControl, string id)
            where T : Control
        {
            T found = default(T);

            foreach (Control ctl in startingControl.Controls)
            {
                found = ctl as T;
                // The match ignores case, so "footer" matches "Footer". A control of the wrong
                // type or with another ID is searched into, so a match deep under an earlier child
                // wins over a later sibling.
                if (found == null || String.Compare(id, found.ID, true) != 0)
                {
                    found = FindChildControl<T>(ctl, id);
                }
                if (found != null)
                {
                    break; 
                }
            }
            
            // Null when the collection is empty or nothing matches, because each miss resets
            // found.
            return found;
        }
    }

    public class McRepeater : Repeater
    {
        public string FooterHtml
        {
            get;
            set;
        }

        protected override void OnPreRender(EventArgs e)
        {
            // Data is bound first so the data items already exist and the footer is added after
            // them.
            this.EnsureDataBound();

            if (!String.IsNullOrEmpty(FooterHtml))
            {
                // The index is -1 because the footer is not tied to any data row.
                RepeaterItem item = this.CreateItem(-1, ListItemType.Footer);
                RepeaterItemEventArgs args = new RepeaterItemEventArgs(item);
                System.Web.UI.HtmlControls.HtmlGenericControl footerControl = new System.Web.UI.HtmlControls.HtmlGenericControl("div");
                footerControl.ID = "Footer";
                footerControl.InnerHtml = FooterHtml;
                item.Controls.Add(footerControl);
                this.InitializeItem(item);
                // Raises ItemCreated so handlers also see the generated footer item.
                this.OnItemCreated(args);
                this.Controls.Add(item);
            }

            base.OnPreRender(e);
        }
    }
}
