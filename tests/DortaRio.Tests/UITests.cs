/*
 * Drives the Windows Forms library through its public members and, where needed, its protected
 * event handlers and private fields. It covers owner-drawn icon menus, saved form bounds and list
 * columns, MDI children joined to a shell, a data-bound sortable list, the HTML editor's two views
 * and the message box helpers. Call and Field use reflection to raise On... handlers and reach
 * designer fields in place of real clicks. Dialogs.Answer wraps any code that raises message
 * boxes, and the tests read its result as the list of dialog titles shown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DortaRio.Security;
using DortaRio.UI;
using DortaRio.UI.Graphics;
using Xunit;

namespace DortaRio.Tests
{
	public class UITests
	{
		/// <summary>
		/// The method is picked by the runtime types of args, so no argument may be null.
		/// </summary>
		private static object Call(object target, Type declaringType, string method, params object[] args)
		{
			return declaringType.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, Array.ConvertAll(args, a => a.GetType()), null).Invoke(target, args);
		}

		/// <summary>
		/// Looks the field up on the target's runtime type, so it finds only private fields
		/// declared on that exact class.
		/// </summary>
		private static T Field<T>(object target, string name)
		{
			return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
		}

		[Fact]
		public void MenuEntriesWithIconsAreOwnerDrawn()
		{
			MainMenu menu = new MainMenu();
			MenuItem file = menu.MenuItems.Add("&File");
			MenuItem mapped = file.MenuItems.Add("&Open");
			PlugInMenuItem plugIn = new PlugInMenuItem(typeof(UITests));
			plugIn.Text = "Plug-in";
			plugIn.DisplayIcon = new Icon(typeof(Example.ShellForm), "Blank.ico");
			file.MenuItems.Add(plugIn);
			MenuItem separator = file.MenuItems.Add("-");
			MenuItem plain = file.MenuItems.Add("Plain");
			// Mapped items take their icon from this mapping; the plug-in item brings its own
			// DisplayIcon.
			GraphicalMenuManager manager = new GraphicalMenuManager(typeof(Example.ShellForm), menu);
			manager.AddMenuIconMapping("&Open", "Blank.ico");
			manager.ConfigureMenuForCustomDrawing();

			// Top-level entries and plain items stay system-drawn, while mapped items, plug-in
			// items and separators are owner-drawn.
			Assert.Equal(new[] { false, true, true, true, false }, new[] { file.OwnerDraw, mapped.OwnerDraw, plugIn.OwnerDraw, separator.OwnerDraw, plain.OwnerDraw });
			using (Bitmap bitmap = new Bitmap(200, 30))
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				// Draws each owner-drawn kind once in the selected state; these calls only have to
				// finish without throwing.
				foreach (MenuItem item in new[] { mapped, plugIn, separator })
					Call(item, typeof(MenuItem), "OnDrawItem", new DrawItemEventArgs(graphics, SystemFonts.MenuFont, new Rectangle(0, 0, 200, 22), 0, DrawItemState.Selected));
				MeasureItemEventArgs measure = new MeasureItemEventArgs(graphics, 0);
				// The same event args are reused: a separator measures 3 pixels high and an icon
				// item 22.
				IconMenu.MeasureItems(measure, separator);
				Assert.Equal(3, measure.ItemHeight);
				IconMenu.MeasureItems(measure, mapped);
				Assert.Equal(22, measure.ItemHeight);
			}
		}

		[Fact]
		public void RealTextShowsTheShortcutOnlyWhenAsked()
		{
			MenuItem save = new MenuItem("Save", null, Shortcut.CtrlS);
			Assert.StartsWith("Save\t", IconMenu.GetRealText(save));
			// Skips the five characters of "Save" plus the tab; the shortcut text after the tab is
			// only checked to contain S.
			Assert.Contains("S", IconMenu.GetRealText(save).Substring(5));
			save.ShowShortcut = false;
			Assert.Equal("Save", IconMenu.GetRealText(save));
		}

		/// <summary>
		/// Both forms in the next test share this type, and the test expects what one saves to be
		/// restored onto the other.
		/// </summary>
		private class LocatedForm : Form
		{ }

		[Fact]
		public void FormLocationAndColumnsAreRestored()
		{
			using (LocatedForm saved = new LocatedForm(), restored = new LocatedForm())
			{
				saved.SetBounds(31, 42, 345, 256);
				UIHelper.SaveFormLocation(saved);
				UIHelper.RestoreFormLocation(restored);
				Assert.Equal(new Rectangle(31, 42, 345, 256), restored.Bounds);

				// When the saved form is maximized, the restored form gets that window state as
				// well as the bounds.
				saved.WindowState = FormWindowState.Maximized;
				UIHelper.SaveFormLocation(saved);
				UIHelper.RestoreFormLocation(restored);
				Assert.Equal(FormWindowState.Maximized, restored.WindowState);

				SortableListView list = new SortableListView(), restoredList = new SortableListView();
				// Both lists carry the same name and sit on forms of the same type; the restored
				// width of 77 replacing 10 shows the save and restore line up.
				list.Name = restoredList.Name = "lvItems";
				saved.Controls.Add(list);
				restored.Controls.Add(restoredList);
				list.Columns.Add("A", 77, HorizontalAlignment.Left);
				restoredList.Columns.Add("A", 10, HorizontalAlignment.Left);
				list.SaveUserColumnSettings();
				restoredList.RestoreUserColumnSettings();
				Assert.Equal(77, restoredList.Columns[0].Width);
			}
		}

		/// <summary>
		/// A shell stub that records each status message; the no-argument SetStatus records
		/// "Ready".
		/// </summary>
		private class Shell : Form, IShell
		{
			internal List<string> Statuses = new List<string>();
			public SecurityCredential Credentials { get { return null; } }
			public void SetStatus(string message) { Statuses.Add(message); }
			public void SetStatus() { SetStatus("Ready"); }
		}

		/// <summary>
		/// Exposes BaseMDIChild's protected members to the tests.
		/// </summary>
		private class Child : BaseMDIChild
		{
			internal void Publish(ClientState state) { PublishStateChange(state); }
			internal bool Dirty { set { IsDirty = value; } }
			internal DialogResult Ask(MessageBoxDefaultButton selected) { return ShowQuestion("?", selected); }
		}

		[Fact]
		public void ChildJoinsTheShellAndKeepsItsLocation()
		{
			using (Shell shell = new Shell())
			{
				shell.IsMdiContainer = true;
				Child first = new Child();
				// Assigning Shell also sets MdiParent, which Windows Forms allows only once the
				// shell is an MDI container.
				first.Shell = shell;
				Assert.Same(shell, first.MdiParent);
				shell.Show();
				first.Show();
				// Showing the child reports that settings are being restored, then sets the shell
				// back to Ready.
				Assert.Equal(new[] { "Restoring user settings...", "Ready" }, shell.Statuses);
				first.SetBounds(12, 23, 300, 200);
				first.Close();

				Child second = new Child();
				second.Shell = shell;
				second.Show();
				// A second child of the same type opens where the first one was closed.
				Assert.Equal(new Rectangle(12, 23, 300, 200), second.Bounds);

				List<string> heard = new List<string>();
				second.ClientStateChanged += (sender, e) => heard.Add("a:" + e.CurrentState);
				second.ClientStateChanged += (sender, e) => heard.Add("b:" + e.CurrentState);
				// Handlers run in subscription order, and CurrentState holds the published value
				// afterwards.
				second.Publish(ClientState.CanSave);
				Assert.Equal(new[] { "a:CanSave", "b:CanSave" }, heard);
				Assert.Equal(ClientState.CanSave, second.CurrentState);
			}
		}

		[Fact]
		public void DirtyChildAsksBeforeClosing()
		{
			using (Child child = new Child())
			{
				child.Text = "Orders";
				child.Show();
				child.Dirty = true;
				// A dirty child asks before closing, with a prompt titled with the child's text;
				// answering No keeps it open.
				Assert.Equal(new[] { "Orders" }, Dialogs.Answer("No", child.Close));
				Assert.False(child.IsDisposed);
				DialogResult answer = DialogResult.None;
				// With no answer given, the prompt is expected to return No, the button passed as
				// the default.
				Dialogs.Answer(null, () => answer = child.Ask(MessageBoxDefaultButton.Button2));
				Assert.Equal(DialogResult.No, answer);
				// Answering Yes lets the close go ahead, and the child is disposed.
				Dialogs.Answer("Yes", child.Close);
				Assert.True(child.IsDisposed);
			}
		}

		private static SortableListView BoundList()
		{
			DataTable table = new DataTable();
			table.Columns.Add("Id");
			table.Columns.Add("Name");
			// An empty caption keeps this column out of the list, so binding shows two columns.
			table.Columns.Add("Secret").Caption = "";
			// Rows are added out of Id order and the names mix cases, so every sort below changes
			// the order.
			table.Rows.Add("2", "beta", "x");
			table.Rows.Add("1", "Gamma", "y");
			table.Rows.Add("3", "alpha", "z");
			SortableListView list = new SortableListView();
			list.DataSource = table;
			return list;
		}

		private static string Texts(ListView list, int column)
		{
			List<string> texts = new List<string>();
			foreach (ListViewItem item in list.Items)
				texts.Add(item.SubItems[column].Text);
			return string.Join(",", texts);
		}

		[Fact]
		public void ListBindsAndSortsOnColumnClicks()
		{
			using (Form form = new Form())
			{
				SortableListView list = BoundList();
				form.Controls.Add(list);
				form.Show();
				list.DataBind();
				Assert.Equal("Id,Name", list.Columns[0].Text + "," + list.Columns[1].Text);
				Assert.Equal(2, list.Columns.Count);
				// Binding sorts by the first column, so Id 1 comes first; its item's Tag is the
				// second row added.
				Assert.Equal("1,2,3", Texts(list, 0));
				Assert.Same(list.DataSource.Rows[1], list.Items[0].Tag);

				// The first click on Name sorts ascending without regard to case (alpha, beta,
				// Gamma), where ordinal order would put Gamma first. A second click on the same
				// column reverses the order.
				Call(list, typeof(ListView), "OnColumnClick", new ColumnClickEventArgs(1));
				Assert.Equal("alpha,beta,Gamma", Texts(list, 1));
				Call(list, typeof(ListView), "OnColumnClick", new ColumnClickEventArgs(1));
				Assert.Equal("Gamma,beta,alpha", Texts(list, 1));

				// Making Name the key column moves it to the front on rebinding, with Id after it:
				// alpha, beta, Gamma pairs with 3, 2, 1.
				list.DataSourceKeyColumn = list.DataSource.Columns["Name"];
				list.DataBind(true);
				Assert.Equal("alpha,beta,Gamma", Texts(list, 0));
				Assert.Equal("3,2,1", Texts(list, 1));
			}
		}

		[Fact]
		public void ListRefusesToBindWithoutDataOrCaptions()
		{
			SortableListView list = new SortableListView();
			// Binding or clearing captions without a data source throws, and once a bound list's
			// captions are cleared, binding throws as well.
			Assert.Throws<ApplicationException>(() => list.DataBind());
			Assert.Throws<ApplicationException>(() => list.ClearDataSourceCaptions());
			list = BoundList();
			list.ClearDataSourceCaptions();
			Assert.Throws<ApplicationException>(() => list.DataBind());
		}

		[Fact]
		public void HtmlEditorKeepsItsViewsInStep()
		{
			using (Form form = new Form())
			{
				HtmlEditor editor = new HtmlEditor();
				form.Controls.Add(editor);
				form.Show();
				TabControl tabs = Field<TabControl>(editor, "tcMain");
				TextBox text = Field<TextBox>(editor, "txtSource");
				ToolBar toolBar = Field<ToolBar>(editor, "tbMain");
				// The first toolbar button is clicked before the source tab is opened, and the
				// source box is still empty afterwards.
				Call(toolBar, typeof(ToolBar), "OnButtonClick", new ToolBarButtonClickEventArgs(toolBar.Buttons[0]));
				tabs.SelectedIndex = 1;
				Assert.Equal("", text.Text);
				// Setting Source twice keeps the last value and AppendText adds to it; the empty
				// result means no dialog may appear here.
				Assert.Empty(Dialogs.Answer("OK", delegate
				{
					tabs.SelectedIndex = 0;
					editor.Source = "<b>one</b>";
					editor.Source = "<i>two</i>";
					editor.AppendText(" three");
				}));
				Assert.Equal("<i>two</i> three", editor.Source);

				// Switching tabs copies the browser content into the source box, and switching
				// back copies the edited source into the browser.
				tabs.SelectedIndex = 1;
				Assert.Equal("<i>two</i> three", text.Text);
				text.Text = "<p>four</p>";
				Assert.Empty(Dialogs.Answer("OK", () => tabs.SelectedIndex = 0));
				Assert.Equal("<p>four</p>", editor.Source);

				// Clicking the first button again turns on bold, and the document is in design
				// mode.
				Call(toolBar, typeof(ToolBar), "OnButtonClick", new ToolBarButtonClickEventArgs(toolBar.Buttons[0]));
				mshtml.HTMLDocumentClass doc = (mshtml.HTMLDocumentClass)Field<AxSHDocVw.AxWebBrowser>(editor, "axMain").Document;
				Assert.Equal(new object[] { true, "On" }, new[] { doc.queryCommandValue("Bold"), doc.designMode });
				// The font dialog's colour is preset; the button raises a dialog titled Font,
				// answered OK, and the colour then reaches the document as #123456.
				Field<FontDialog>(editor, "fntMain").Color = Color.FromArgb(0x12, 0x34, 0x56);
				Assert.Equal(new[] { "Font" }, Dialogs.Answer("OK", () => Call(toolBar, typeof(ToolBar), "OnButtonClick", new ToolBarButtonClickEventArgs(Field<ToolBarButton>(editor, "tbbFont")))));
				Assert.Equal("#123456", doc.queryCommandValue("ForeColor"));
				// Pins the marshaled size of the internal OLECMDTEXT struct, so any change to its
				// layout fails here.
				Assert.Equal(212, Marshal.SizeOf(typeof(HtmlEditor).Assembly.GetType("DortaRio.UI.OLECMDTEXT")));

				// Turning off HTML editing disables the source box.
				editor.AllowHtmlEdit = false;
				Assert.False(text.Enabled);
			}
		}

		[Fact]
		public void MessageBoxesShowTheirTitleAndReturnTheAnswer()
		{
			// Each helper takes the text first and the title second; titles come back in the order
			// shown, and each call returns the button it was answered with.
			DialogResult[] answers = new DialogResult[4];
			List<string> titles = Dialogs.Answer("OK", delegate
			{
				answers[0] = MessageBoxHelper.ShowMessage("m", "Message");
				answers[1] = MessageBoxHelper.ShowError("m", "Error");
			});
			titles.AddRange(Dialogs.Answer("Cancel", () => answers[2] = MessageBoxHelper.ShowWarning("m", "Warning")));
			titles.AddRange(Dialogs.Answer("No", () => answers[3] = MessageBoxHelper.ShowQuestion("m", "Question")));
			Assert.Equal(new[] { "Message", "Error", "Warning", "Question" }, titles);
			Assert.Equal(new[] { DialogResult.OK, DialogResult.OK, DialogResult.Cancel, DialogResult.No }, answers);
		}
	}
}
