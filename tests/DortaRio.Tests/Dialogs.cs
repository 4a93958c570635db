using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DortaRio.Tests
{
	/// <summary>
	/// Answers the message boxes and common dialogs that an action opens, so that no test waits
	/// on a dialog.
	/// </summary>
	internal static class Dialogs
	{
		/// <summary>
		/// Runs the action, pressing the named button on each message box that it opens (the
		/// focused one when <paramref name="button"/> is null); gives back the boxes' titles.
		/// </summary>
		internal static List<string> Answer(string button, Action action)
		{
			List<string> titles = new List<string>();
			using (Timer timer = new Timer())
			{
				timer.Interval = 50;
				timer.Tick += delegate { Press(button, titles); };
				timer.Start();
				action();
			}
			return titles;
		}

		private static void Press(string button, List<string> titles)
		{
			foreach (Form form in Application.OpenForms)
			{
				if (form.GetType().Name != "MessageBoxForm" && form.GetType().Name != "DialogForm")
					continue;
				titles.Add(form.Text);
				Control pressed = form.ActiveControl;
				foreach (Control control in form.Controls)
					if (control.Text.Replace("&", "") == button)
						pressed = control;
				((Button)pressed).PerformClick();
				return;
			}
		}
	}
}
