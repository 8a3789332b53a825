using System;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Mediachase.Web.Console.Controls
{
	/// <summary>
	/// Two lists side by side: the items left to choose from and the items chosen (the right side),
	/// which the console's edit tabs save. The sides are filled from their data sources on
	/// <see cref="Control.DataBind()"/> and keep their items across postbacks.
	/// </summary>
	public class DualList : Control, INamingContainer
	{
		private readonly ListBox _leftList = new ListBox { ID = "LeftList", SelectionMode = ListSelectionMode.Multiple };
		private readonly ListBox _rightList = new ListBox { ID = "RightList", SelectionMode = ListSelectionMode.Multiple };

		public DualList()
		{
			Controls.Add(_leftList);
			Controls.Add(Mover(">", _leftList, _rightList));
			Controls.Add(Mover("<", _rightList, _leftList));
			Controls.Add(_rightList);
		}

		/// <summary>
		/// Gets or sets the list items (<see cref="ListItem"/>) of the side to choose from.
		/// </summary>
		public IEnumerable LeftDataSource { get; set; }

		/// <summary>
		/// Gets or sets the list items (<see cref="ListItem"/>) of the chosen side.
		/// </summary>
		public IEnumerable RightDataSource { get; set; }

		/// <summary>
		/// Gets the chosen items.
		/// </summary>
		public ListItemCollection RightItems
		{
			get { return _rightList.Items; }
		}

		protected override void OnDataBinding(EventArgs e)
		{
			base.OnDataBinding(e);
			Fill(_leftList, LeftDataSource);
			Fill(_rightList, RightDataSource);
		}

		private static void Fill(ListBox list, IEnumerable items)
		{
			list.Items.Clear();
			if (items == null)
				return;
			foreach (ListItem item in items)
				list.Items.Add(new ListItem(item.Text, item.Value));
		}
	
		// A button that moves the items selected on one side to the other.
		private static Button Mover(string text, ListBox from, ListBox to)
		{
			var button = new Button { ID = text == ">" ? "MoveRight" : "MoveLeft", Text = text, CausesValidation = false };
			button.Click += (sender, e) =>
			{
				foreach (ListItem item in new ArrayList(from.Items))
					if (item.Selected)
					{
						from.Items.Remove(item);
						item.Selected = false;
						to.Items.Add(item);
					}
			};
			return button;
		}
	}
}
