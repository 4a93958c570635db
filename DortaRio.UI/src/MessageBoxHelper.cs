/*
 * Static helpers over MessageBox.Show that fix the buttons and icon for each kind of message and
 * return the button the user chose.
 */
using System.Windows.Forms;

namespace DortaRio.UI
{
public class MessageBoxHelper
{
	private MessageBoxHelper()
	{
	}
	public static DialogResult ShowMessage(string message, string title)
	{
		return MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Information);
	}
	/// <summary>
	/// Unlike the other helpers, the result here can be Cancel as well as OK.
	/// </summary>
	public static DialogResult ShowWarning(string message, string title)
	{
		return MessageBox.Show(message, title, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
	}
	public static DialogResult ShowError(string message, string title)
	{
		return MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
	}
	public static DialogResult ShowQuestion(string message, string title)
	{
		return MessageBox.Show(message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
	}
}
}
