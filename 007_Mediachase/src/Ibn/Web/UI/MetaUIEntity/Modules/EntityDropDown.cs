using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.BusinessFoundation.Data.Meta.Management;

namespace Mediachase.Ibn.Web.UI.MetaUIEntity.Modules
{
	/// <summary>
	/// Picks an entity of a business-foundation class: a drop-down list of the entities of the
	/// offered class(es), by title. The choice (class and id) is kept across postbacks.
	/// </summary>
	public class EntityDropDown : UserControl
	{
		private const string KeySeparator = "::";
		private DropDownList _list;

		/// <summary>
		/// Gets or sets the classes whose entities may be picked, separated by commas.
		/// </summary>
		public string ObjectTypes
		{
			get { return ViewState["ObjectTypes"] as string ?? String.Empty; }
			set { ViewState["ObjectTypes"] = value; }
		}

		/// <summary>
		/// Gets or sets the class of the picked entity.
		/// </summary>
		public string ObjectType
		{
			get { return ViewState["ObjectType"] as string ?? String.Empty; }
			set { ViewState["ObjectType"] = value; }
		}

		/// <summary>
		/// Gets or sets the id of the picked entity (a <see cref="PrimaryKeyId"/>), PrimaryKeyId.Empty
		/// when none is picked (the callers cast it to PrimaryKeyId and compare it with Empty). An id may be given as a <see cref="PrimaryKeyId"/>, a GUID, an integer or
		/// its text.
		/// </summary>
		public object ObjectId
		{
			get
			{
				EnsureChildControls();
				if (!String.IsNullOrEmpty(_list.SelectedValue))
				{
					string[] key = _list.SelectedValue.Split(new string[] { KeySeparator }, StringSplitOptions.None);
					ObjectType = key[1];
					return PrimaryKeyId.Parse(key[0]);
				}
				return ViewState["ObjectId"] == null ? PrimaryKeyId.Empty : PrimaryKeyId.Parse((string)ViewState["ObjectId"]);
			}
			set
			{
				EnsureChildControls();
				string id = value == null ? null : (value is Guid ? (PrimaryKeyId)(Guid)value : value is int ? (PrimaryKeyId)(int)value : value is PrimaryKeyId ? (PrimaryKeyId)value : PrimaryKeyId.Parse(value.ToString())).ToString();
				ViewState["ObjectId"] = id;
				_list.ClearSelection();
				ListItem item = id == null ? null : _list.Items.FindByValue(id + KeySeparator + ObjectType);
				if (item != null)
					item.Selected = true;
			}
		}

		/// <summary>
		/// Gets or sets whether the choice may not be changed.
		/// </summary>
		public bool ReadOnly
		{
			get { return ViewState["ReadOnly"] != null && (bool)ViewState["ReadOnly"]; }
			set { ViewState["ReadOnly"] = value; }
		}

		/// <summary>
		/// Gets or sets the client script run when the choice changes.
		/// </summary>
		public string OnChange
		{
			get { return ViewState["OnChange"] as string ?? String.Empty; }
			set { ViewState["OnChange"] = value; }
		}

		/// <summary>
		/// Lists the entities of the offered classes, keeping the choice.
		/// </summary>
		public override void DataBind()
		{
			object picked = ObjectId;
			EnsureChildControls();
			_list.Items.Clear();
			_list.Items.Add(new ListItem(String.Empty, String.Empty));
			foreach (string className in ObjectTypes.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string name = className.Trim();
				MetaClass metaClass = DataContext.Current.GetMetaClass(name);
				foreach (EntityObject entity in BusinessManager.List(name, new FilterElement[0]))
				{
					object title = metaClass != null && !String.IsNullOrEmpty(metaClass.TitleFieldName) ? entity[metaClass.TitleFieldName] : null;
					_list.Items.Add(new ListItem(title == null ? entity.PrimaryKeyId.ToString() : title.ToString(), entity.PrimaryKeyId.Value + KeySeparator + name));
				}
			}
			ObjectId = picked;
		}

		/// <summary>
		/// Creates the list.
		/// </summary>
		protected override void CreateChildControls()
		{
			_list = new DropDownList();
			_list.ID = "ddEntities";
			// A choice posted in place of the one set (the empty one too) is the pick: the id set no longer stands.
			_list.SelectedIndexChanged += delegate { ViewState["ObjectId"] = null; };
			Controls.Add(_list);
		}

		/// <summary>
		/// Applies the read-only state and the change script before the list renders.
		/// </summary>
		protected override void OnPreRender(EventArgs e)
		{
			_list.Enabled = !ReadOnly;
			if (!String.IsNullOrEmpty(OnChange))
				_list.Attributes["onchange"] = OnChange;
			base.OnPreRender(e);
		}
	}
}
