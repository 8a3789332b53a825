using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using Mediachase.BusinessFoundation;
using Xunit;

namespace Commerce.Tests.Part008
{
    /// <summary>A form of a view built into controls by XmlFormBuilder, its blocks as tabs.</summary>
    public class XmlFormBuilderTests
    {
        private class Builder : XmlFormBuilder
        {
            public void Build(string tab)
            {
                Tab = tab;
                CreateChildControls((IEnumerable)null, false);
            }
        }

        private const string View =
            "<View xmlns='http://schemas.mediachase.com/calretec/view' id='Note-ObjectView'><Form><Layout>" +
            "<Block id='General' name='General'>" +
            "<Block id='Details' name='Details'><Placeholder id='Placeholder_1'><Control id='DetailsLabel' type='System.Web.UI.WebControls.Label, System.Web' /></Placeholder></Block>" +
            "<Block id='History' name='History'><Placeholder id='Placeholder_1'><Control id='HistoryLabel' type='System.Web.UI.WebControls.Label, System.Web' /></Placeholder></Block>" +
            "</Block>" +
            "<Block id='Files' name='Files'><Placeholder id='Placeholder_1'><Control id='FilesLabel' type='System.Web.UI.WebControls.Label, System.Web' /></Placeholder></Block>" +
            "</Layout></Form></View>";

        private static IEnumerable<string> LabelIds(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                if (control is Label)
                    yield return control.ID;
                foreach (string id in LabelIds(control))
                    yield return id;
            }
        }

        [Fact]
        public void A_block_with_child_blocks_shows_its_own_children_as_tabs()
        {
            // The view of the form (view Note-ObjectView, place NoteTabs) is put where the module files would give it.
            var cache = (Dictionary<string, XmlDocument>)typeof(Mediachase.BusinessFoundation.XmlBuilder).GetField("_cache", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            var view = new XmlDocument();
            view.LoadXml(View);
            lock (cache)
                cache["View|Note-ObjectView.NoteTabs"] = view;
            try
            {
                var builder = new Builder { ClassName = "Note", PlaceName = "NoteTabs", LayoutType = LayoutType.ObjectView, LayoutMode = LayoutMode.WithTabs };
                builder.Build("Files");

                // The first block shows its first child tab; the selected tab Files shows once, after it.
                Assert.Equal(new[] { "DetailsLabel", "FilesLabel" }, LabelIds(builder));
            }
            finally
            {
                lock (cache)
                    cache.Remove("View|Note-ObjectView.NoteTabs");
            }
        }
    }
}
