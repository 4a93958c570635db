/*
 * An MDI child filled by a CredentialViewer that shows the given credentials document under a root
 * labelled Credentials.
 */
using System.Windows.Forms;
using System.Xml;
using DortaRio.Security;
using DortaRio.UI;

namespace DortaRio.Example
{
	/// <summary>
	/// Shows the shell's credentials as a tree.
	/// </summary>
	public class CredentialsForm : BaseMDIChild
	{
		public CredentialsForm(IShell shell, XmlDocument credentials)
		{
			Shell = shell;
			CredentialViewer viewer = new CredentialViewer();
			viewer.Dock = DockStyle.Fill;
			Controls.Add(viewer);
			Text = "Credentials";
			viewer.Populate(credentials, "Credentials");
		}
	}
}
