using System;
using System.Windows.Forms;

namespace DortaRio.Example
{
	/// <summary>
	/// Starts the example shell.
	/// </summary>
	public static class Program
	{
		[STAThread]
		public static void Main()
		{
			Application.Run(new ShellForm());
		}
	}
}
