using DortaRio.UI;

namespace DortaRio.Example
{
	/// <summary>
	/// A plug-in that the shell loads from its menu: it opens the orders inside the shell.
	/// </summary>
	[PlugInName("&Orders")]
	[PlugInDescription("Lists the orders and edits their notes")]
	public class OrdersPlugIn : IPlugIn
	{
		private IShell _Shell;

		public void RegisterPlugIn(IShell shell)
		{
			_Shell = shell;
		}

		public void UnregisterPlugIn(IShell shell)
		{
			_Shell = null;
		}

		public void ShowPlugIn()
		{
			OrdersForm form = new OrdersForm();
			form.Shell = _Shell;
			form.ClientStateChanged += delegate(object sender, ClientStateChangedEventArgs e) { _Shell.SetStatus("Orders: " + e.CurrentState); };
			form.Show();
		}
	}
}
