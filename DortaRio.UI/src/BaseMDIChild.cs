using DortaRio.Configuration;
using DortaRio.Security;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using System.Windows.Forms;

namespace DortaRio.UI
{
	/// <remarks>
	/// Extends a standard MDI Form.
	/// It is intended that all Forms in a MDI windows containter derive
	/// from this generic child form.
	/// </remarks>
	public class BaseMDIChild : Form
	{
		#region Constructor and Destructor

		public BaseMDIChild()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Disposes the designer container only when called from Dispose(), not from the finalizer;
		/// the base call runs on both paths.
		/// </summary>
		protected override void  Dispose(bool disposing)
		{
			if (disposing)
			{					
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion
		#region User Settings

		/// <summary>
		/// Provides access to the stored user settings
		/// 
		/// A class deriving from <see cref="DortaRio.Configuration.UserSettings"/>
		/// needs to exist in the client applications namespace named 'UserSettings'
		/// </summary>
		protected UserSettings Settings
		{
			// Fetches the settings anew on every access.
			get { return UserSettings.GetUserSettings(); }
		}

		private UserSettings _Settings = null;

		#endregion

		#region Shell Linkage
		private IShell _Shell = null;
		
		/// <summary>
		/// Stores the shell without going through the Shell setter, so this constructor does not
		/// assign MdiParent.
		/// </summary>
		public BaseMDIChild(IShell shell)
			: this()
		{
			this._Shell = shell;
		}

		public IShell Shell
		{
			get { return this._Shell; }
			set 
			{ 
				this._Shell = value; 
				// A null shell, or one that is not a Form, leaves MdiParent as it was.
				if (this._Shell != null)
				{
					Form form = this._Shell as Form;
					if (form != null)
					{
						this.MdiParent = form; 
					}
				}
			}
		}

		#endregion

		#region Visual Components

		#region Disposable Components

		private System.ComponentModel.IContainer components = null;

		#endregion
		#region Constructor Components

		private void InitializeComponent()
		{
			this.AutoScaleBaseSize = new Size(5, 13);
			this.ClientSize = new Size(552, 381);
			this.ForeColor = Color.FromArgb(64, 64, 64);
			this.Name = "BaseMDIChild";
			this.Text = "BaseMDIChild";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.BaseMDIChild_Closing);
			this.Load += new System.EventHandler(this.BaseMDIChild_Load);
		}

		#endregion

		#endregion

		#region Debugging Members
		/// <summary>
		/// Replaced by <seealso cref="LogSteps(string)" />
		/// </summary>
		/// <param name="method"></param>
		/// <param name="message"></param>
		[Conditional("LogTrace")]
		static void LogSteps(string method, string message)
		{

			// Opens the file, appends one line and closes it on every call. Calls to both
			// overloads are removed at compile time unless the LogTrace symbol is defined.
			System.IO.StreamWriter w = new System.IO.StreamWriter("C:\\Temp\\BaseMDIChild.log", true);
			w.WriteLine(string.Format("{0}: {1} - {2}", System.DateTime.Now, method, message));
			w.Flush();
			w.Close();
			w = null;
		}

		/// <summary>
		/// Targeted at logging messages with this signature's usage available
		/// on a method name supported bases for technical developers.
		/// </summary>
		/// <param name="message"></param>
		[Conditional("LogTrace")]
		static void LogSteps(string message)
		{
			// Frame 1 is the caller of LogSteps, which gives the name of the method being traced.
			StackFrame stackFrame = new StackFrame(1, true);

			string methodName = stackFrame.GetMethod().Name;

			stackFrame = null;
		}
		#endregion

		#region Event Publishing

		/// <summary>
		/// Event to implement pub/sub of events for states and transitions
		/// </summary>
		private event ClientStateChangedEventHander _ClientStateChanged;

		/// <summary>
		/// Provides a Get/Set of the Current state of this Form after firing
		/// the <seealso cref="PublishStateChange(ClientState)" />
		/// </summary>
		public ClientState CurrentState
		{
			get { return this._CurrentState; }

			// Setting the state does not raise ClientStateChanged; PublishStateChange must be
			// called separately.
			set { this._CurrentState = value; }
		} private ClientState _CurrentState = ClientState.Ready;

		/// <summary>
		/// Access available to all deriving classes to register
		/// for event publications of State changing
		/// </summary>
		public event ClientStateChangedEventHander ClientStateChanged
		{
			add { this._ClientStateChanged += value; }
			remove { this._ClientStateChanged -= value; }
		}

		/// <summary>
		/// Fire this event to call sub.EventHandler(this, e) with
		/// parameters pre-populated for the class.
		/// </summary>
		/// <param name="newState">The state that becomes <see cref="CurrentState"/> and is published.</param>
		protected void PublishStateChange(ClientState newState)
		{
			this._CurrentState = newState;
			if (null != this._ClientStateChanged)
			{
				// Subscribers are called one at a time, in subscription order, through reflection.
				// An exception from one is wrapped in TargetInvocationException, and the remaining
				// subscribers are not called.
				foreach (Delegate del in this._ClientStateChanged.GetInvocationList())
				{
					del.Method.Invoke(del.Target, new object[] { this, new ClientStateChangedEventArgs(this._CurrentState) });

				}
			}
		}

		#endregion
		#region Display Properties and Methods

		protected virtual void SetStatus(string message)
		{
			// Without a shell, status messages are dropped.
			if (this._Shell != null)
			{
				this._Shell.SetStatus(message);
			}
		}

		protected virtual void SetStatus()
		{
			this.SetStatus("Ready");
		}

		#endregion

		#region Event Handlers

		private void BaseMDIChild_Load(object sender, EventArgs e)
		{

			// The policy applies to the whole AppDomain and is set again on every child load. It
			// makes the Windows user the default principal for threads.
			System.AppDomain.CurrentDomain.SetPrincipalPolicy(System.Security.Principal.PrincipalPolicy.WindowsPrincipal);
			this._Settings = UserSettings.GetUserSettings();
			// The status is shown before the location is restored. The form is then shown and
			// repainted at the restored position before the status returns to Ready.
			this.SetStatus("Restoring user settings...");
			this.RestoreUserLocation();
			this.Show();
			this.Refresh();
			this.SetStatus();
		}
		#endregion

		#region Settings Management
		/// <summary>
		/// Provides a fall-through method definition that is
		/// called after the Form is loaded, allowing classes
		/// deriving from this one to override functionality
		/// after the <seealso cref="DortaRio.Configuration.UserSettings"/>
		/// instance is instantiated.
		/// </summary>
		protected virtual void RestoreUserLocation()
		{
			// Skipped in the designer, so no user settings are read or applied there.
			if (this.DesignMode)
			{
				return;
			}
			UIHelper.RestoreFormLocation(this, this.Settings);
		}

		/// <summary>
		/// Determines whether the form may close, asking the user to confirm
		/// when there are unsaved changes.
		/// </summary>
		protected virtual bool ValidToClose()
		{
			bool canClose = true;
			if (this.IsDirty)
			{
				// Only an explicit No keeps the form open; a form without changes closes without
				// asking.
				DialogResult res = this.ShowQuestion("Close form and lose changes?");
				if (res == DialogResult.No)
					canClose = false;
			}

			return canClose;
		}

		#endregion

		#region Standard Event Handlers

		void BaseMDIChild_Closing(object sender, CancelEventArgs e)
		{
			// The save runs whatever the cancel decision is, so the location is stored even when
			// the close is cancelled.
			e.Cancel = !this.ValidToClose();
			UIHelper.SaveFormLocation(this, this.Settings);
		}

		#endregion

		#region Display Helper Methods

		#region MessageBox Methods

		protected DialogResult ShowMessage(string message)
		{
			return MessageBox.Show(message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		protected DialogResult ShowWarning(string message)
		{
			// Returns OK or Cancel so the caller can abort the action it warned about.
			return MessageBox.Show(message, this.Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
		}

		protected DialogResult ShowError(string message)
		{
			return MessageBox.Show(message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		#endregion
		#region Prompt Methods
		/// <summary>
		/// Displays the question with a cancel button
		/// </summary>
		/// <param name="message"></param>
		/// <param name="selected"></param>
		/// <returns></returns>
		protected DialogResult ShowQuestionWithCancel(string message, MessageBoxDefaultButton selected)
		{
			return MessageBox.Show(message, this.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, selected);
		}

		/// <summary>
		/// Displays the question with a cancel button
		/// </summary>
		/// <param name="message"></param>
		/// <returns></returns>
		protected DialogResult ShowQuestionWithCancel(string message)
		{
			// Button1 is Yes, so pressing Enter answers Yes.
			return this.ShowQuestionWithCancel(message, MessageBoxDefaultButton.Button1);
		}

		/// <summary>
		/// Displays the question with out a cancel button
		/// </summary>
		/// <param name="message"></param>
		/// <returns></returns>
		protected DialogResult ShowQuestion(string message, MessageBoxDefaultButton selected)
		{
			return MessageBox.Show(message, this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question, selected);
		}

		/// <summary>
		/// Displays the question with 'Yes and 'No' buttons
		/// </summary>
		/// <param name="message"></param>
		/// <returns></returns>
		protected DialogResult ShowQuestion(string message)
		{
			return this.ShowQuestion(message, MessageBoxDefaultButton.Button1);
		}

		#endregion

		#endregion

		/// <summary>
		/// Flag indications a new record was added, thereby indicating a parent
		/// form should refresh its contents.
		/// </summary>
		public bool Updated
		{
			get { return this._Updated; }
			set { this._Updated = value; }
		}

		protected bool IsDirty
		{
			get { return this._DataChanged; }
			set { this._DataChanged = value; }
		} private bool _DataChanged = false;

		/// <summary>
		/// Field marked for updated/created new data/records of any source
		/// as a flag to parent form that a refresh is necessary for data integrity
		/// </summary>
		private bool _Updated = false;
	}
}
