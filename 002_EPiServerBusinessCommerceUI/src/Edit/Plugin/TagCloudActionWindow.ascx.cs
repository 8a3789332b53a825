using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
// TagNotFoundException stands in the Tags namespace: a namespace named Exception here would hide System.Exception from the other files of this folder and of the storefront.
using EPiServer.Business.Commerce.Tags;
using EPiServer.PlugIn;
using EPiServer.UI;
using EPiServer.UI.WebControls;
using EPiServer.Web;
using EPiServer.Web.PageExtensions;

namespace EPiServer.Business.Commerce.UI.Edit.Plugin
{
    /// <summary>
    /// Admin menu plug-in that lists product tags for searching, sorting, renaming, recounting and
    /// deleting.
    /// </summary>
    [GuiPlugIn(
        DisplayName = "Cloud",
        Description = "Management tag cloud",
        Area = PlugInArea.AdminMenu,
        Url = "~/Edit/Plugins/TagCloudActionWindow.ascx",
        LanguagePath = "/Commerce/Edit/Plugin/TagCloud")]
    public class TagCloudActionWindow : UserControlBase
    {
        /// <summary>
        /// Field names must match the control IDs in the markup for Web Forms to bind them.
        /// </summary>
        protected TextBox searchBox;
        protected ToolButton SearchButton;
        protected UpdateProgress UpdateProgress1;
        protected UpdatePanel UpdatePanel1;
        protected TextBox text;
        protected Button button;
        protected HtmlGenericControl ErrorSummary;
        protected ValidationSummary ValidationSummary;
        protected GridView tagCloudDataGridView;
        protected HtmlGenericControl warningMessageSpan;
        protected ImageButton warningImageButton;
        protected Literal warningMessageLiteral;

        #region Properties

        /// <summary>
        /// Gets or sets EditMode. this property is used to determine is the tag list panel in edit mode or not.
        /// this property is used to control user's access to the tags.
        /// </summary>
        /// <value>The edit tag mode.</value>
        protected bool EditMode
        {
            get
            {
                // Kept in view state so the lock on paging, sorting and deleting survives
                // postbacks; defaults to false on first access.
                if (this.ViewState["EditMode"] == null)
                {
                    this.ViewState["EditMode"] = false;
                }

                return (bool)this.ViewState["EditMode"];
            }
            set
            {
                this.ViewState["EditMode"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the id of the tag to be updated.
        /// </summary>
        /// <value>The editing tag id.</value>
        protected Guid EditingTagId
        {
            get
            {
                // Guid.Empty means no tag has been picked for editing; RowEditing and the name
                // validator both test for it.
                if (this.ViewState["EditingTagId"] == null)
                {
                    this.ViewState["EditingTagId"] = Guid.Empty;
                }

                return (Guid)this.ViewState["EditingTagId"];
            }
            set
            {
                this.ViewState["EditingTagId"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the current sorting direction.
        /// </summary>
        /// <value>The sort direction.</value>
        protected SortDirection SortDirection
        {
            get
            {
                // Defaults to ascending; Sorting flips it before rebinding, so the first header
                // click sorts descending.
                if (this.ViewState["SortDirection"] == null)
                {
                    this.ViewState["SortDirection"] = SortDirection.Ascending;
                }

                return (SortDirection)this.ViewState["SortDirection"];
            }
            set
            {
                this.ViewState["SortDirection"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the current sorting expression.
        /// </summary>
        /// <value>The sort expression.</value>
        protected string SortExpression
        {
            get
            {
                // Defaults to "Name"; BindTagCloudData sorts by item count for any other
                // expression.
                if (this.ViewState["SortExpression"] == null)
                {
                    this.ViewState["SortExpression"] = "Name";
                }
                return (string)this.ViewState["SortExpression"];
            }
            set
            {
                this.ViewState["SortExpression"] = value;
            }
        }

        protected string DeleteImageThemeUrl
        {
            get
            {
                return ThemeUtility.GetImageThemeUrl(this.Page, "Tools/Delete.gif");
            }
        }

        protected string EditImageThemeUrl
        {
            get
            {
                return ThemeUtility.GetImageThemeUrl(this.Page, "Tools/Edit.gif");
            }
        }

        protected string SaveImageThemeUrl
        {
            get
            {
                return ThemeUtility.GetImageThemeUrl(this.Page, "Tools/Save.gif");
            }
        }

        protected string CancelImageThemeUrl
        {
            get
            {
                return ThemeUtility.GetImageThemeUrl(this.Page, "Tools/Cancel.gif");
            }
        }

        protected String WarningImageThemeUrl
        {
            get
            {
                return ThemeUtility.GetImageThemeUrl(this.Page, "Tools/Warning.gif");
            }
        }


        #endregion

        /// <summary>
        /// Reloaded from the factory on every request, then filtered and sorted in place by
        /// BindTagCloudData.
        /// </summary>
        List<Tag> tags;

        #region events
        /// <summary>
        /// Sets Enter to trigger search, hides any earlier error, and loads the full tag list
        /// before any event handler runs.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Enable Enter key work 
            this.Page.Form.DefaultButton = SearchButton.UniqueID;
            ErrorSummary.Visible = false;
            // Handlers that rebind depend on this being loaded here, since the list is not kept in
            // view state.
            this.tags = TagFactory.Instance.ListTags().ToList();

            // Binds only on first load; postbacks rebind inside the handler that changed the
            // state.
            if (!Page.IsPostBack)
            {
                this.BindTagCloudData();
            }

            this.searchBox.Attributes.Add("onkeyup", "AsyncSearch()");
           }

        /// <summary>
        /// Runs for each created row; only the header gets the sort arrow.
        /// </summary>
        protected void tagCloudDataGridView_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Add sort icon (small arrow) to the header of the column which is used for sorting
            if (e.Row.RowType == DataControlRowType.Header)
            {
                int columnIndex = GetSortColumnIndex();
                if (columnIndex != -1)
                {
                    AddSortDirectionIcon(columnIndex, e.Row);
                }
            }
        }

        /// <summary>
        /// Gets the index (position) of the sort column in the tag table view.
        /// </summary>
        /// <returns></returns>
        private int GetSortColumnIndex()
        {
            // Matches the stored sort expression against each column's SortExpression; returns -1
            // when no column matches, and then no arrow is drawn.
            foreach (DataControlField field in this.tagCloudDataGridView.Columns)
            {
                if (field.SortExpression == this.SortExpression)
                {
                    return this.tagCloudDataGridView.Columns.IndexOf(field);
                }
            }

            return -1;
        }

        /// <summary>
        /// Adds the sort direction icon (small arrow) to the header of the column which is used for sorting.
        /// </summary>
        /// <param name="columnIndex">Index of the column.</param>
        /// <param name="headerRow">The header row.</param>
        private void AddSortDirectionIcon(int columnIndex, GridViewRow headerRow)
        {
            // The arrow is drawn through CSS classes, so the stylesheet must define both class
            // names.
            Label label = new Label();
            if (SortDirection == SortDirection.Ascending)
            {
                label.ToolTip = LocalizationService.GetString("/Commerce/Edit/Plugin/TagCloud/AscendingOrder");
                label.CssClass = "TagCloudSortAscending";
            }
            else
            {
                label.ToolTip = LocalizationService.GetString("/Commerce/Edit/Plugin/TagCloud/DescendingOrder");
                label.CssClass = "TagCloudSortDescending";
            }

            headerRow.Cells[columnIndex].Controls.Add(label);
        }

        /// <summary>
        /// Handles the RowEditing event of the tagCloudDataGridView control.
        /// The GridView::RowEditing event occurs when a row's Edit button is clicked, but, before the GridView control enters edit mode.
        /// This enables you to enable/disable operations and controls.
        /// 
        /// When a tag has been selected for editing, 
        /// we change EditIndex, database resouce and visibility of the controls
        /// when selected row is in edit mode.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Web.UI.WebControls.GridViewEditEventArgs"/> instance containing the event data.</param>
        protected void tagCloudDataGridView_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // The Edit command in RowCommand sets EditingTagId before this event fires; without it
            // the row does not enter edit mode.
            if (this.EditingTagId != Guid.Empty)
            {
                // set real rowindex
                this.tagCloudDataGridView.EditIndex = e.NewEditIndex;

                // rebind to update the GUI
                this.BindTagCloudData();

                // cheange low-level properties of the row(s), make the text bos in edit mode
                TurnOnEditMode(this.tagCloudDataGridView.EditIndex);
            }
        }

        /// <summary>
        /// Handles the RowCancelingEdit event of the tagCloudDataGridView control.
        /// 
        /// The GridView::RowCancelingEdit event occurs when the Cancel button of a row in edit mode is clicked,
        /// but before the row exits edit mode. This enables you to stop the cancel operation.
        /// 
        /// For this event, we need to re-bind the grid view to the resource and make it back to the normal 
        /// (not edit mode anymore) appearance by calling TurnOffEditMode method.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Web.UI.WebControls.GridViewCancelEditEventArgs"/> instance containing the event data.</param>
        protected void tagCloudDataGridView_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            // Setting -1 before rebinding renders every row read-only again.
            this.tagCloudDataGridView.EditIndex = -1;
            this.BindTagCloudData();
            TurnOffEditMode(e.RowIndex);
        }

        /// <summary>
        /// Handles the RowUpdating event of the tagCloudDataGridView control.
        /// The GridView::RowUpdating event occurs when the Update button of a row in edit mode is clicked,
        /// but before the GridView control updates the row. This enables you to stop the update operation
        /// and perform additional procedures.
        /// 
        /// The update itself is handled in tagCloudDataGridView_RowCommand.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Web.UI.WebControls.GridViewUpdateEventArgs"/> instance containing the event data.</param>
        protected void tagCloudDataGridView_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
        }

        /// <summary>
        /// Handles the RowDeleting event of the tagCloudDataGridView control.
        /// 
        /// The OnRowDeleting event occurs within GridView_RowCommand event. The OnRowDeleting method 
        /// raises the GridView_RowDeleting event, which allows us to do something before the item is
        /// actually deleted, for example, display a error message if the user tries to delete an non-existent record.
        /// 
        /// The deletion itself is handled in tagCloudDataGridView_RowCommand.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Web.UI.WebControls.GridViewDeleteEventArgs"/> instance containing the event data.</param>
        protected void tagCloudDataGridView_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
        }

        /// <summary>
        /// Handles the PageIndexChanging event of the tagCloudDataGridView control.
        /// The GridView::PageIndexChanging event occurs when the paging buttons of the GridView control are clicked, but before the control handles paging.
        /// This enables you to cancel the paging operation.
        /// 
        /// For this event, if the grid view is in edit mode (EditMode = true), 
        /// we set e.Cacel property to true so that this event is not allowed to continue and 
        /// EditMode = true stops the user's access.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Web.UI.WebControls.GridViewPageEventArgs"/> instance containing the event data.</param>
        protected void tagCloudDataGridView_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            // While a row is being edited, paging is blocked so the edit index cannot point into
            // another page.
            if (this.EditMode)
            {
                e.Cancel = true;
                return;
            }

            this.tagCloudDataGridView.PageIndex = e.NewPageIndex;
            this.BindTagCloudData();
        }

        /// <summary>
        /// Handles the Sorting event of the tagCloudDataGridView control.
        /// The GridView::Sorting event occurs when the hyperlink to sort a column is clicked, but before the GridView control handles the sort operation.
        /// This enables you to cancel the sort operation, or change the dataset, sort expression, and sort direction before the GridView control handles the sort operation.
        /// 
        /// For this event, if the grid view is in edit mode (EditMode = true), 
        /// we set e.Cacel property to true so that this event is not allowed to continue and 
        /// EditMode = true stops the user's access.
        /// 
        /// We also need to set the sort expression to specify the column how we would like to sort.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Web.UI.WebControls.GridViewSortEventArgs"/> instance containing the event data.</param>
        protected void tagCloudDataGridView_Sorting(object sender, GridViewSortEventArgs e)
        {
            // Sorting is blocked during editing because reordering would move the edited tag away
            // from EditIndex.
            if (EditMode)
            {
                // we are in editing tag mode, we don't want to sort the grid.
                e.Cancel = true;
                return;
            }

            SortExpression = e.SortExpression;
            // Every header click toggles the direction, even when the click is on a different
            // column from the last sort.
            SortDirection = SortDirection == SortDirection.Ascending ? SortDirection.Descending : SortDirection.Ascending;
            BindTagCloudData();
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Handles the RowCommand event of the tagCloudDataGridView control.
        /// The GridView::RowCommand event occurs when a button is clicked within a GridView control.
        /// This allows you to do other event handling on the control such as handling custom events.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Web.UI.WebControls.GridViewCommandEventArgs"/> instance containing the event data.</param>
        protected void tagCloudDataGridView_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            // Any failure, including a missing tag or a count that fails to parse, is shown in the
            // error summary instead of escaping the page.
            try
            {
                // CommandArgument must be the tag Guid as a string, or the Guid constructor
                // throws.
                if (e.CommandName == "Delete")
                {
                    // e.CommandArgument is the Guid of tag to be deleted
                    TagFactory.Instance.Delete(new Guid(Convert.ToString(e.CommandArgument)));
                    // rebind to update the GUI (to eliminate the deleted tag from the cloud)
                    this.tags = TagFactory.Instance.ListTags().ToList();

                    this.BindTagCloudData();
                }
                else if (e.CommandName == "Edit")
                {
                    // e.CommandArgument is the Guid of tag to be edited
                    Tag tag = TagFactory.GetTag(new Guid(Convert.ToString(e.CommandArgument)));

                    // reload the database in case the tag has been deleted
                    if (tag == null)
                    {
                        // rebind to update the GUI (to eliminate the deleted tag from the cloud)
                        this.tags = TagFactory.Instance.ListTags().ToList();

                        // Rebinds first so the stale row disappears before the error is reported.
                        this.BindTagCloudData();
                        throw new TagNotFoundException(Translate("/Commerce/Edit/Plugin/TagCloud/Messages/TagNotFoundToUpdate"));
                    }

                    // Stored before RowEditing runs, which only enters edit mode when this id is
                    // set.
                    EditingTagId = new Guid(Convert.ToString(e.CommandArgument));
                }
                else if (e.CommandName == "Update")
                {
                    // Stops when the unique-name validator or any other validator on the page
                    // fails.
                    if (!this.Page.IsValid) return;

                    // e.CommandArgument is the Guid of tag to be update
                    Tag tag = TagFactory.GetTag(new Guid(Convert.ToString(e.CommandArgument)));

                    if (tag == null)
                    {
                        throw new TagNotFoundException(Translate("/Commerce/Edit/Plugin/TagCloud/Messages/TagNotFoundToUpdate"));
                    }

                    // Values are read from the row at EditIndex, not from the row that raised the
                    // command.
                    GridViewRow gvRow = this.tagCloudDataGridView.Rows[this.tagCloudDataGridView.EditIndex];

                    // use these values to make a new tag
                    tag.Name = ((TextBox)gvRow.FindControl("tagNameTextBox")).Text.Trim();
                    // int.Parse throws on empty or non-numeric input, or values beyond int range;
                    // the catch turns that into an error message.
                    tag.TagItemsCount = int.Parse(((TextBox)gvRow.FindControl("hitCountTextBox")).Text.Trim());

                    TagFactory.Instance.Update(tag);

                    // after update, change the appearance of the GridView to the "normal" (not edit) mode
                    TurnOffEditMode(this.tagCloudDataGridView.EditIndex);
                    // Reset after TurnOffEditMode, which still needs the old index to skip the
                    // edited row.
                    this.tagCloudDataGridView.EditIndex = -1;

                    // rebind to update the GUI
                    this.tags = TagFactory.Instance.ListTags().ToList();

                    this.BindTagCloudData();
                }
            }
            catch (System.Exception ex)
            {
                // The exception message is inserted into HTML without encoding.
                this.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// This method changes tag list panel's GUI to the edit appearance.
        /// This means we should not access to the other tags and are allowed to only update or cancel
        /// the selected one. Therefore, user cannot select the edit mode for any row and cannot delete
        /// any row.
        /// </summary>
        /// <param name="editingIndex">Index of the editing.</param>
        private void TurnOnEditMode(int editingIndex)
        {
            // Locks delete buttons on all rows and edit buttons on every row except the one being
            // edited.
            EditMode = true;

            foreach (GridViewRow row in tagCloudDataGridView.Rows)
            {
                ((ImageButton)row.FindControl("deleteImageButton")).Enabled = false;
                
                ((ImageButton)row.FindControl("deleteImageButton")).ImageUrl = ThemeUtility.GetImageThemeUrl(this.Page, "Tools/DeleteOff.gif");

                // Leaves the edited row's edit button as it is, since that row shows the edit
                // template.
                if (row.RowIndex != editingIndex)
                {
                    ((ImageButton)row.FindControl("editImageButton")).Enabled = false;

                    ((ImageButton)row.FindControl("editImageButton")).ImageUrl = ThemeUtility.GetImageThemeUrl(this.Page, "Tools/EditOff.gif");
                }
            }
        }

        /// <summary>
        /// This method changes the table view to its pervious GUI.
        /// In this mode, we now have full access to the table.
        /// </summary>
        /// <param name="editingIndex">Index of the editing.</param>
        private void TurnOffEditMode(int editingIndex)
        {
            // Re-enables delete and edit buttons on the other rows and releases the paging and
            // sorting lock.
            EditMode = false;

            foreach (GridViewRow row in tagCloudDataGridView.Rows)
            {
                ((ImageButton)row.FindControl("deleteImageButton")).Enabled = true;
                ((ImageButton)row.FindControl("deleteImageButton")).ImageUrl = ThemeUtility.GetImageThemeUrl(this.Page, "Tools/Delete.gif");


                if (row.RowIndex != editingIndex)
                {
                    ((ImageButton)row.FindControl("editImageButton")).Enabled = true;
                    ((ImageButton)row.FindControl("editImageButton")).ImageUrl = ThemeUtility.GetImageThemeUrl(this.Page, "Tools/Edit.gif");
                }
            }
        }

        /// <summary>
        /// Displays an error message.
        /// </summary>
        /// <param name="message">The message.</param>
        private void ShowError(string message)
        {
            // The message is placed inside a single list item as raw HTML.
            this.ErrorSummary.InnerHtml = string.Format("<ul><li>{0}</li></ul>", message);
            this.ErrorSummary.Visible = true;
        }

        /// <summary>
        /// This method validates whether the name of a tag is unique.
        /// Since we added a new skin to ImageButton control called ValidImageButton, which has the Validate event,
        /// we can also file this method along with edit codes.
        /// 
        /// There are 2 scenarios in use:
        /// 1) edit a tag (grid view is in edit mode):
        ///     Create a new tag list which includes all tags except the one we are editing currently. 
        ///     Use the name to search the temporary tag list.
        ///     
        /// 2) create a tag (grid view is not in edit mode):
        ///     Use the name to search the tag list.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Web.UI.WebControls.ServerValidateEventArgs"/> instance containing the event data.</param>
        protected void UniqueTagNameValidator_Validate(object sender, System.Web.UI.WebControls.ServerValidateEventArgs e)
        {
            // we are modify the tag
            if (this.tagCloudDataGridView.EditIndex >= 0 && this.EditingTagId != Guid.Empty)
            {
                // Runs only while editing. The list is fetched fresh, so it includes the tag under
                // edit.
                var temporaryTagList = TagFactory.Instance.ListTags();
                Tag tag = temporaryTagList.Where(t => t.Id == this.EditingTagId).FirstOrDefault();

                // A tag deleted during the edit leaves e.IsValid unchanged, so validation does not
                // fail here.
                if (tag == null) return;

                // if the tag name is not changed, return
                if (string.Equals(tag.Name.Trim(), e.Value.Trim(), StringComparison.OrdinalIgnoreCase))
                {
                    // Keeping the same name, ignoring case and surrounding spaces, is always
                    // allowed.
                    e.IsValid = true;
                }
                else
                {
                    // try to see whether the new tag exists or not
                    e.IsValid = !(temporaryTagList.Any(t => string.Equals(t.Name.Trim(), e.Value.Trim(), StringComparison.OrdinalIgnoreCase)));
                }

            }
        }

        #endregion

        /// <summary>
        /// Filter, then sort, then bind, always working from this.tags as it stands; callers must
        /// reload it after any change in storage.
        /// </summary>
        private void BindTagCloudData()
        {
            // The search phrase kept in view state survives paging, sorting and edits.
            this.FilterTags(this.ViewState["SearchPhrase"] == null ? string.Empty : this.ViewState["SearchPhrase"].ToString());

            if (this.SortExpression == "Name")
            {
                // Name sort uses the default string comparer, so it depends on the current culture
                // and is case-aware.
                this.tags = this.SortDirection == SortDirection.Ascending ? this.tags.OrderBy(tag => tag.Name).ToList() : this.tags.OrderByDescending(tag => tag.Name).ToList();
            }
            else
            {
                this.tags = this.SortDirection == SortDirection.Ascending ? this.tags.OrderBy(tag => tag.TagItemsCount).ToList() : this.tags.OrderByDescending(tag => tag.TagItemsCount).ToList();
            }

            // Shows the warning when the filter leaves no tags.
            this.warningMessageSpan.Visible = this.tags.Count == 0;

            this.tagCloudDataGridView.DataSource = this.tags;
            // DataBind on the whole control also binds the theme image URL expressions used in the
            // markup.
            this.DataBind();
        }

        protected void button_Click(object sender, EventArgs e)
        {
            this.ViewState["SearchPhrase"] = this.text.Text;
            this.BindTagCloudData();
        }

        private void FilterTags(string searchPhrase)
        {
            if (!string.IsNullOrEmpty(searchPhrase))
            {
                // Case-insensitive substring match; an empty phrase keeps every tag.
                this.tags = this.tags.Where(t => t.Name.ToLower().Contains(searchPhrase.ToLower())).ToList();
                this.ViewState["SearchPhrase"] = searchPhrase;
            }
            else
            {
                this.ViewState["SearchPhrase"] = string.Empty;
            }
        }

        protected void searchBox_TextChanged(object sender, EventArgs e)
        {
            this.ViewState["SearchPhrase"] = this.searchBox.Text;
            BindTagCloudData();
        }
    }
}
