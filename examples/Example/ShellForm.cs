/*
 * Hosts the example as an MDI container. At start it loads the credentials document and builds a
 * File menu whose Orders item creates the Orders plug-in from its type. It passes itself to each
 * child and plug-in as IShell, for status text and credentials. The menu is handed to
 * GraphicalMenuManager only after every item is in place and the menu is assigned.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using DortaRio.Security;
using DortaRio.UI;

namespace DortaRio.Example
{
	/// <summary>
	/// The MDI shell that the parts are written for: it hands itself to its children and
	/// plug-ins as their IShell, and draws its menu with icons.
	/// </summary>
	public class ShellForm : Form, IShell
	{
		private readonly StatusBar _StatusBar = new StatusBar();
		private readonly XmlDocument _CredentialsDocument = new XmlDocument();
		private readonly SecurityCredential _Credentials;

		public ShellForm()
		{
			// The document is loaded from the program's folder. The shell cannot start without
			// Credentials.xml, since XmlDocument.Load throws for a missing file.
			_CredentialsDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Credentials.xml"));
			_Credentials = new SecurityCredential(_CredentialsDocument.DocumentElement);

			MenuItem file = new MenuItem("&File");
			file.MenuItems.Add("&Credentials", delegate { new CredentialsForm(this, _CredentialsDocument).Show(); });
			PlugInMenuItem orders = new PlugInMenuItem(typeof(OrdersPlugIn));
			// Both plug-in attributes must be present. GetCustomAttribute gives null for a missing
			// one, and reading its property then throws.
			orders.Text = ((PlugInNameAttribute)Attribute.GetCustomAttribute(typeof(OrdersPlugIn), typeof(PlugInNameAttribute))).PlugInName;
			string description = ((PlugInDescriptionAttribute)Attribute.GetCustomAttribute(typeof(OrdersPlugIn), typeof(PlugInDescriptionAttribute))).PlugInDescription;
			// Select fires when the item is highlighted, so the status bar shows the plug-in's
			// description before the item is chosen.
			orders.Select += delegate { SetStatus(description); };
			orders.Click += PlugIn_Click;
			orders.DisplayIcon = new Icon(typeof(ShellForm), "Blank.ico");
			file.MenuItems.Add(orders);
			file.MenuItems.Add("-");
			file.MenuItems.Add(new MenuItem("E&xit", delegate { Close(); }, Shortcut.CtrlQ));
			Menu = new MainMenu(new MenuItem[] { file });

			GraphicalMenuManager menuManager = new GraphicalMenuManager(typeof(ShellForm), Menu);
			menuManager.AddMenuIconMapping("&Credentials", "Blank.ico");
			menuManager.ConfigureMenuForCustomDrawing();

			IsMdiContainer = true;
			Text = "DortaRio Example";
			Size = new Size(800, 600);
			Controls.Add(_StatusBar);
			SetStatus();
		}

		public SecurityCredential Credentials
		{
			get { return _Credentials; }
		}

		public void SetStatus(string message)
		{
			_StatusBar.Text = message;
		}

		public void SetStatus()
		{
			SetStatus("Ready");
		}

		private void PlugIn_Click(object sender, EventArgs e)
		{
			// Each click makes a fresh plug-in from the menu item's ComponentType, registers this
			// shell with it and shows it, so every click opens another Orders form.
			IPlugIn plugIn = (IPlugIn)Activator.CreateInstance(((PlugInMenuItem)sender).ComponentType);
			plugIn.RegisterPlugIn(this);
			plugIn.ShowPlugIn();
		}
	}
}
