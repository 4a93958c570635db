/*
 * An MDI child with a sortable order list docked above an HTML notes editor; each change of
 * selection recomputes the client state and publishes it.
 */
using System.Data;
using System.Windows.Forms;
using DortaRio.UI;

namespace DortaRio.Example
{
	/// <summary>
	/// A list of orders over their notes; selecting an order is published as a state change.
	/// </summary>
	public class OrdersForm : BaseMDIChild
	{
		private readonly SortableListView _Orders = new SortableListView();

		public OrdersForm()
		{
			DataTable table = new DataTable();
			table.Columns.Add("Number");
			table.Columns.Add("Customer");
			table.Rows.Add("1002", "John");
			table.Rows.Add("1001", "Jane");
			_Orders.Name = "lvOrders";
			_Orders.DataSource = table;
			_Orders.Dock = DockStyle.Top;
			// With any row selected the state is Ready plus CanDelete, otherwise Ready alone.
			_Orders.SelectedIndexChanged += delegate
			{
				CurrentState = _Orders.SelectedItems.Count > 0 ? ClientState.Ready | ClientState.CanDelete : ClientState.Ready;
				PublishStateChange(CurrentState);
			};
			HtmlEditor notes = new HtmlEditor();
			notes.Dock = DockStyle.Fill;
			// The editor is added before the list because WinForms docks controls in reverse order
			// of addition. That way the Top list takes its strip first and the Fill editor gets
			// what remains.
			Controls.Add(notes);
			Controls.Add(_Orders);
			Text = "Orders";
			_Orders.DataBind();
			notes.Source = "<p>Notes on the orders</p>";
		}
	}
}
