using System;
using System.IO;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Mediachase.Commerce.Manager.Core.Controls
{
	/// <summary>
	/// Lists the files of a folder of the application (such as the import and export folders), newest first.
	/// </summary>
	public class FileListControl : UserControl
	{
		private readonly Repeater _files = new Repeater();

		/// <summary>
		/// Gets or sets the application-relative path of the folder.
		/// </summary>
		public string Folder
		{
			get { return ViewState["Folder"] as string ?? String.Empty; }
			set { ViewState["Folder"] = value; }
		}

		/// <summary>
		/// Binds the list to the files of the folder; a folder that does not exist lists none.
		/// </summary>
		public override void DataBind()
		{
			string path = String.IsNullOrEmpty(Folder) ? null : Server.MapPath(Folder);
			_files.DataSource = path != null && Directory.Exists(path)
				? new DirectoryInfo(path).GetFiles().OrderByDescending(f => f.LastWriteTimeUtc).Select(f => f.Name).ToArray()
				: new string[0];
			base.DataBind();
		}

		/// <summary>
		/// Adds the list of file names.
		/// </summary>
		protected override void CreateChildControls()
		{
			_files.ItemTemplate = new FileNameTemplate();
			Controls.Add(_files);
		}

		private class FileNameTemplate : ITemplate
		{
			public void InstantiateIn(Control container)
			{
				var name = new Literal();
				name.DataBinding += (sender, e) => name.Text = System.Web.HttpUtility.HtmlEncode((string)((RepeaterItem)container).DataItem) + "<br/>";
				container.Controls.Add(name);
			}
		}
	}
}
