using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Summary description for ConditionControl
	/// </summary>
	public class ConditionControl : System.Web.UI.WebControls.DropDownList
	{
		private bool showEqual = true;
		private bool showNotEqual = true;
		private bool showGreater = true;
		private bool showGreaterOrEqual = true;
		private bool showLess = true;
		private bool showLessOrEqual = true;

		private bool showStartsWith = true;
		private bool showNotStartsWith = true;

		private bool showEndsWith = true;
		private bool showNotEndsWith = true;

		private bool showContains = true;
		private bool showNotContains = true;

		private bool showLike = true;
		private bool showNotLike = true;

		private bool showBetween = true;
		private bool showIn = true;

		private bool showIsNull = true;
		private bool showIsNotNull = true;

		/// <summary>
		/// Gets or sets the show equal.
		/// </summary>
		/// <value>The show equal.</value>
		public bool ShowEqual
		{
			get
			{
				return showEqual;
			}
			set
			{
				showEqual = value;
			}
		}

		/// <summary>
		/// Gets or sets the show not equal.
		/// </summary>
		/// <value>The show not equal.</value>
		public bool ShowNotEqual
		{
			get
			{
				return showNotEqual;
			}
			set
			{
				showNotEqual = value;
			}
		}

		/// <summary>
		/// Gets or sets the show greater.
		/// </summary>
		/// <value>The show greater.</value>
		public bool ShowGreater
		{
			get
			{
				return showGreater;
			}
			set
			{
				showGreater = value;
			}
		}

		/// <summary>
		/// Gets or sets the show greater or equal.
		/// </summary>
		/// <value>The show greater or equal.</value>
		public bool ShowGreaterOrEqual
		{
			get
			{
				return showGreaterOrEqual;
			}
			set
			{
				showGreaterOrEqual = value;
			}
		}

		/// <summary>
		/// Gets or sets the show less.
		/// </summary>
		/// <value>The show less.</value>
		public bool ShowLess
		{
			get
			{
				return showLess;
			}
			set
			{
				showLess = value;
			}
		}

		/// <summary>
		/// Gets or sets the show less or equal.
		/// </summary>
		/// <value>The show less or equal.</value>
		public bool ShowLessOrEqual
		{
			get
			{
				return showLessOrEqual;
			}
			set
			{
				showLessOrEqual = value;
			}
		}

		/// <summary>
		/// Gets or sets the show starts with.
		/// </summary>
		/// <value>The show starts with.</value>
		public bool ShowStartsWith
		{
			get
			{
				return showStartsWith;
			}
			set
			{
				showStartsWith = value;
			}
		}

		/// <summary>
		/// Gets or sets the show not starts with.
		/// </summary>
		/// <value>The show not starts with.</value>
		public bool ShowNotStartsWith
		{
			get
			{
				return showNotStartsWith;
			}
			set
			{
				showNotStartsWith = value;
			}
		}

		/// <summary>
		/// Gets or sets the show ends with.
		/// </summary>
		/// <value>The show ends with.</value>
		public bool ShowEndsWith
		{
			get
			{
				return showEndsWith;
			}
			set
			{
				showEndsWith = value;
			}
		}

		/// <summary>
		/// Gets or sets the show not ends with.
		/// </summary>
		/// <value>The show not ends with.</value>
		public bool ShowNotEndsWith
		{
			get
			{
				return showNotEndsWith;
			}
			set
			{
				showNotEndsWith = value;
			}
		}

		/// <summary>
		/// Gets or sets the show contains.
		/// </summary>
		/// <value>The show contains.</value>
		public bool ShowContains
		{
			get
			{
				return showContains;
			}
			set
			{
				showContains = value;
			}
		}

		/// <summary>
		/// Gets or sets the show not contains.
		/// </summary>
		/// <value>The show not contains.</value>
		public bool ShowNotContains
		{
			get
			{
				return showNotContains;
			}
			set
			{
				showNotContains = value;
			}
		}

		/// <summary>
		/// Gets or sets the show like.
		/// </summary>
		/// <value>The show like.</value>
		public bool ShowLike
		{
			get
			{
				return showLike;
			}
			set
			{
				showLike = value;
			}
		}

		/// <summary>
		/// Gets or sets the show not like.
		/// </summary>
		/// <value>The show not like.</value>
		public bool ShowNotLike
		{
			get
			{
				return showNotLike;
			}
			set
			{
				showNotLike = value;
			}
		}


		/// <summary>
		/// Gets or sets the show between.
		/// </summary>
		/// <value>The show between.</value>
		public bool ShowBetween
		{
			get
			{
				return showBetween;
			}
			set
			{
				showBetween = value;
			}
		}

		/// <summary>
		/// Gets or sets the show in.
		/// </summary>
		/// <value>The show in.</value>
		public bool ShowIn
		{
			get
			{
				return showIn;
			}
			set
			{
				showIn = value;
			}
		}

		/// <summary>
		/// Gets or sets the show is null.
		/// </summary>
		/// <value>The show is null.</value>
		public bool ShowIsNull
		{
			get
			{
				return showIsNull;
			}
			set
			{
				showIsNull = value;
			}
		}

		/// <summary>
		/// Gets or sets the show is not null.
		/// </summary>
		/// <value>The show is not null.</value>
		public bool ShowIsNotNull
		{
			get
			{
				return showIsNotNull;
			}
			set
			{
				showIsNotNull = value;
			}
		}

		/// <summary>
		/// Binds the data.
		/// </summary>
		public void BindData()
		{
            string val;
            string oldValue = null;
            if (Items.Count > 0)
            {
                // The current selection is saved before the items are cleared, so the same
                // condition can be selected again after the rebuild.
                oldValue = SelectedValue;
                Items.Clear();
            }

            if (ShowEqual)
            {
                val = Data.FilterElementType.Equal.ToString();
                // If a resource key is missing, the lookup returns null and ToString throws; every
                // FilterElementType name that is shown needs an entry.
                Items.Add(new ListItem(HttpContext.GetGlobalResourceObject("IbnFramework.GlobalFilterControls", val).ToString(), val));
            }
            if (ShowNotEqual)
            {
                val = Data.FilterElementType.NotEqual.ToString();
                Items.Add(new ListItem(HttpContext.GetGlobalResourceObject("IbnFramework.GlobalFilterControls", val).ToString(), val));
            }
            if (ShowGreater)
            {
                val = Data.FilterElementType.Greater.ToString();
                Items.Add(new ListItem(HttpContext.GetGlobalResourceObject("IbnFramework.GlobalFilterControls", val).ToString(), val));
            }
            if (ShowGreaterOrEqual)
            {
                val = Data.FilterElementType.GreaterOrEqual.ToString();
                Items.Add(new ListItem(HttpContext.GetGlobalResourceObject("IbnFramework.GlobalFilterControls", val).ToString(), val));
            }
            if (ShowLess)
            {
                val = Data.FilterElementType.Less.ToString();
                Items.Add(new ListItem(HttpContext.GetGlobalResourceObject("IbnFramework.GlobalFilterControls", val).ToString(), val));
            }
            if (ShowLessOrEqual)
            {
                val = Data.FilterElementType.LessOrEqual.ToString();
                Items.Add(new ListItem(HttpContext.GetGlobalResourceObject("IbnFramework.GlobalFilterControls", val).ToString(), val));
            }
            if (ShowStartsWith)
            {
                val = Data.FilterElementType.StartsWith.ToString();
                Items.Add(new ListItem(HttpContext.GetGlobalResourceObject("IbnFramework.GlobalFilterControls", val).ToString(), val));
            }
            if (ShowNotStartsWith)
            {
                val = Data.FilterElementType.NotStartsWith.ToString();
                Items.Add(new ListItem(HttpContext.GetGlobalResourceObject("IbnFramework.GlobalFilterControls", val).ToString(), val));
            }
            if (ShowEndsWith)
            {
                val = Data.FilterElementType.EndsWith.ToString();
                Items.Add(new ListItem(HttpContext.GetGlobalResourceObject("IbnFramework.GlobalFilterControls", val).ToString(), val));
            }
            if (ShowNotEndsWith)
            {
                val = Data.FilterElementType.NotEndsWith.ToString();
                Items.Add(new ListItem(HttpContext.GetGlobalResourceObject("IbnFramework.GlobalFilterControls", val).ToString(), val));
            }
            if (ShowContains)
            {
                val = Data.FilterElementType.Contains.ToString();
                Items.Add(new ListItem(HttpContext.GetGlobalResourceObject("IbnFramework.GlobalFilterControls", val).ToString(), val));
            }
            if (ShowNotContains)
            {
                val = Data.FilterElementType.NotContains.ToString();
                Items.Add(new ListItem(HttpContext.GetGlobalResourceObject("IbnFramework.GlobalFilterControls", val).ToString(), val));
            }
            if (ShowLike)
            {
                val = Data.FilterElementType.Like.ToString();
                Items.Add(new ListItem(HttpContext.GetGlobalResourceObject("IbnFramework.GlobalFilterControls", val).ToString(), val));
            }
            if (ShowNotLike)
            {
                val = Data.FilterElementType.NotLike.ToString();
                Items.Add(new ListItem(HttpContext.GetGlobalResourceObject("IbnFramework.GlobalFilterControls", val).ToString(), val));
            }
            if (ShowBetween)
            {
                val = Data.FilterElementType.Between.ToString();
                Items.Add(new ListItem(HttpContext.GetGlobalResourceObject("IbnFramework.GlobalFilterControls", val).ToString(), val));
            }
            if (ShowIn)
            {
                val = Data.FilterElementType.In.ToString();
                Items.Add(new ListItem(HttpContext.GetGlobalResourceObject("IbnFramework.GlobalFilterControls", val).ToString(), val));
            }
            if (ShowIsNull)
            {
                val = Data.FilterElementType.IsNull.ToString();
                Items.Add(new ListItem(HttpContext.GetGlobalResourceObject("IbnFramework.GlobalFilterControls", val).ToString(), val));
            }
            if (ShowIsNotNull)
            {
                val = Data.FilterElementType.IsNotNull.ToString();
                Items.Add(new ListItem(HttpContext.GetGlobalResourceObject("IbnFramework.GlobalFilterControls", val).ToString(), val));
            }

            // If the earlier condition is now hidden, the list uses its default selection, which
            // is the first item.
            if (oldValue != null)
            {
                ListItem oldItem = Items.FindByValue(oldValue);
                if (oldItem != null)
                {
                    SelectedIndex = Items.IndexOf(oldItem);
                }
            }
		}
	}
}
