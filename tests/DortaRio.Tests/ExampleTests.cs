/*
 * Drives the example shell through its menu and checks the wiring end to end: which items are
 * owner-drawn, the Orders plug-in's status text, the credentials tree, and that an MDI child's
 * bounds outlive the shell that closed.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DortaRio.Example;
using DortaRio.Security;
using DortaRio.UI;
using Xunit;

namespace DortaRio.Tests
{
	public class ExampleTests
	{
		[Fact]
		public void ShellLoadsThePlugInAndItsChildrenKeepTheirPlaces()
		{
			Rectangle bounds = new Rectangle(20, 30, 500, 350);
			using (ShellForm shell = new ShellForm())
			{
				shell.Show();
				MenuItem file = shell.Menu.MenuItems[0];
				// The items are Credentials, Orders, separator and Exit; only Exit is expected to
				// stay system-drawn.
				Assert.Equal(new[] { true, true, true, false }, file.MenuItems.Cast<MenuItem>().Select(item => item.OwnerDraw));
				StatusBar status = shell.Controls.OfType<StatusBar>().Single();

				file.MenuItems[1].PerformClick();
				OrdersForm orders = (OrdersForm)Assert.Single(shell.MdiChildren);
				Assert.Equal("Ready", status.Text);
				SortableListView list = orders.Controls.OfType<SortableListView>().Single();
				Assert.Single(orders.Controls.OfType<HtmlEditor>());
				list.Items[0].Selected = true;
				// Selecting a row passes from the list's event through PublishStateChange to the
				// plug-in's handler, which puts Orders: before the flags' text.
				Assert.Equal("Orders: Ready, CanDelete", status.Text);

				file.MenuItems[0].PerformClick();
				CredentialViewer viewer = shell.MdiChildren.OfType<CredentialsForm>().Single().Controls.OfType<CredentialViewer>().Single();
				Assert.Equal(2, viewer.CredentialsTree.Nodes[0].Nodes[0].Nodes.Count);

				orders.Bounds = bounds;
				file.MenuItems[3].PerformClick();
				Assert.True(shell.IsDisposed);
			}
			using (ShellForm shell = new ShellForm())
			{
				shell.Show();
				shell.Menu.MenuItems[0].MenuItems[1].PerformClick();
				// A new shell's Orders form reopens with the bounds set before Exit, so they are
				// kept from one shell to the next.
				Assert.Equal(bounds, shell.MdiChildren[0].Bounds);
			}
		}
	}
}
