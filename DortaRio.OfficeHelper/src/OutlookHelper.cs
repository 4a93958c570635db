/*
 * Wraps an Outlook application object with helpers for Office command bars, mail items, views and
 * encryption. The constructors write the application and compare key into static fields, so every
 * instance and every static member sees the values from the last construction. Command-bar helpers
 * look up bars by name, popups by caption and buttons by tag, on either the active explorer or a
 * given inspector. They reuse a match or create one when absent, or they delete a match before
 * creating a new one. Errors in mail and button code are shown in a message box instead of being
 * thrown.
 */
using System;
using DortaRio.Diagnostics;
using EXO = Outlook;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Office = Microsoft.Office.Core;
using stdole;
using System.Web.Mail;


namespace DortaRio.OfficeHelper
{
    /// <summary>
    /// The OutlookHelper class wraps the Microsoft Outlook Interop Namespace
    /// It provides convenience methods that break down complex methods of Office Automation
    /// </summary>
    public class OutlookHelper
    {
        private static EXO.Application _OutlookApplication;
		private static readonly int DEFAULT_BUTTON_ID = 1;
		private static string _DefaultCompareKey = "<default-compare-key>";
		private static string _CompareKey;
        private static string _ResourceHostName = string.Empty;

		#region properties
		internal static string CompareKey
		{
			get
			{
				// Lazy fallback, so CompareKey is never null even before any constructor has run.
				if (_CompareKey == null)
				{
					_CompareKey = _DefaultCompareKey;
				}
				return _CompareKey;
			}
		}

		/// <summary>
		/// Stays null until an OutlookHelper is constructed; every helper that calls ActiveExplorer
		/// on it throws until then.
		/// </summary>
		public static EXO.Application SafeOutlook
		{
			get
			{
				return _OutlookApplication;
			}
		}
        #endregion

        #region security
        /// <summary>
        /// Compares the decrypted file content with userName exactly, including case. Any exception
        /// while reading or decrypting yields false. A missing file reads as an empty string, which
        /// matches only an empty userName.
        /// </summary>
        public bool CheckKey(ConfigurationFile cfg, string userName)
        {
            bool returnValue = false;

            try
            {
                string keyId = cfg.ReadData();
                if (userName == keyId)
                {
                    returnValue = true;
                }
            }
            catch
            {}

            return returnValue;
        }

		/// <summary>
		/// Exceptions from encryption are swallowed here, so a failure returns an empty string.
		/// </summary>
		public static string Protect(string dataToProtect)
		{
			string returnValue = string.Empty;

			try
			{
				returnValue = Security.Encryptor.Encrypt(CompareKey, CompareKey, dataToProtect);
			}
			catch
			{}

			return returnValue;
		}

		/// <summary>
		/// Makes the same Encrypt call as Protect, but without a catch, so exceptions reach the
		/// caller.
		/// </summary>
		public static string Random(string seed)
		{
			string returnValue = Security.Encryptor.Encrypt(CompareKey, CompareKey, seed);
			return returnValue;
		}
		#endregion

		#region utility 
		internal static void SendMail(string sender, string recip, string htmlBody, string smtpServer)
		{
			try
			{
				// SmtpMail.SmtpServer is static, so this setting also applies to later sends
				// elsewhere in the process.
				SmtpMail.SmtpServer = smtpServer;

				MailMessage m = new MailMessage();
				m.From = sender;
				m.To = recip;
				m.Body = htmlBody;
				m.BodyFormat = MailFormat.Html;
				SmtpMail.Send(m);
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message);
			}
		}

		internal static string GetMailRecipients(EXO.MailItem sourceMail)
		{
			EXO.Recipients oRecips = null;
			try
			{
				oRecips = sourceMail.Recipients;
				string returnValue = string.Empty;
				// Outlook collections are 1-based, so the loop runs from 1 to Count inclusive.
				// Each address is followed by ';'. Two recipients "a" and "b" give "a;b;", and no
				// recipients give an empty string.
				for(int i = 1; i <= oRecips.Count; i++)
				{
					EXO.Recipient oRecip = (EXO.Recipient)oRecips.Item(i);
					returnValue += oRecip.Address + ";";
				}
				return returnValue;
			}
			finally
			{
				// The finally block releases the Recipients COM object even when reading an
				// address throws.
				if (oRecips != null) { Marshal.ReleaseComObject(oRecips); }
			}
		}
		#endregion

		#region constructors
		/// <summary>
		/// Chains with an empty key, which the other constructor replaces with the default key.
		/// </summary>
		public OutlookHelper(EXO.Application app) : this(app, "")
		{}
		
		public OutlookHelper(EXO.Application app, string compareKey)
		{
			_OutlookApplication = app;
			// A null compareKey throws here on Length.
			if (compareKey.Length == 0)
			{
				_CompareKey = _DefaultCompareKey;
			}
			else
			{
				_CompareKey = compareKey;
			}
		}
		#endregion

		#region command bar
		/// <summary>
		/// Create a new CommandBar
		/// </summary>
        /// <param name="name"></param>
		/// <param name="pos"></param>
		/// <param name="parent"></param>
		/// <returns>Office.CommandBar</returns>
		public Office.CommandBar CreateCommandBar(string name, Office.MsoBarPosition pos, EXO.Inspector parent)
		{
			// Reuses an existing bar of the same name. Otherwise Add creates a bar that is neither
			// a menu bar nor temporary.
			Office.CommandBar returnValue = FindCommandBar(name, parent);
			if (returnValue == null)
			{
				returnValue = parent.CommandBars.Add(name, pos, false, false);
			}
			return returnValue;
		}

		/// <summary>
		/// Create a new CommandBar
		/// </summary>
		/// <param name="name"></param>
		/// <param name="pos"></param>
		/// <returns>Office.CommandBar</returns>
		public Office.CommandBar CreateCommandBar(string name, Office.MsoBarPosition pos)
		{
			Office.CommandBar returnValue = FindCommandBar(name);
			if (returnValue == null)
			{
				returnValue = OutlookHelper.SafeOutlook.ActiveExplorer().CommandBars.Add(name, pos, false, false);
			}
			return returnValue;
		}
		#endregion

		#region command bar (menu)
		/// <summary>
		/// Create a new CommandBar Menu
		/// </summary>
		/// <param name="name"></param>
		/// <param name="pos"></param>
		/// <param name="bar"></param>
		/// <returns>Office.CommandBar</returns>
		internal Office.CommandBarPopup CreateMenuItem(Office.CommandBar bar, string name, int pos)
		{
			// The last argument marks the popup as temporary, and pos is the Before argument that
			// sets its place among the bar's controls.
			Office.CommandBarPopup returnValue = (Office.CommandBarPopup)bar.Controls.Add(Office.MsoControlType.msoControlPopup, 1, Type.Missing, pos, true);
			returnValue.Visible = true;
			returnValue.Caption = name;
			return returnValue;
		}

		internal Office.CommandBar CreatePopUp(string name)
		{
			// Any bar with this name is removed first, so repeated calls leave one popup. It is
			// then shown at half the explorer's width and height; a 1200×800 explorer gives
			// ShowPopup(600, 400).
			DeleteCommandBar(name);
			Office.CommandBar returnValue = OutlookHelper.SafeOutlook.ActiveExplorer().CommandBars.Add(name, Office.MsoBarPosition.msoBarPopup, false, Type.Missing);
			returnValue.ShowPopup(OutlookHelper.SafeOutlook.ActiveExplorer().Width / 2, OutlookHelper.SafeOutlook.ActiveExplorer().Height / 2);
			return returnValue;
		}
		#endregion

		#region delete command bar
		internal void DeleteCommandBar(string name, EXO.Inspector parent)
		{
			// Unlike the explorer overload below, this one does not stop at the first match; it
			// calls Delete on every bar with this name.
			foreach (Microsoft.Office.Core.CommandBar o in parent.CommandBars)
			{
				if (o.Name == name)
				{
					o.Delete();
				}
			}
		}
		#endregion

		#region deleteToolbar
		/// <summary>
		/// Returns the first bar on the active explorer whose name matches exactly, or null when
		/// there is none.
		/// </summary>
		internal Office.CommandBar FindCommandBar(string name)
		{
			Office.CommandBar returnValue = null;
			foreach (Microsoft.Office.Core.CommandBar o in OutlookHelper.SafeOutlook.ActiveExplorer().CommandBars)
			{
				if (o.Name == name)
				{
					returnValue = o;
					break;
				}
			}
			return returnValue;
		}

		internal Office.CommandBar FindCommandBar(string name, EXO.Inspector parent)	
		{
			Office.CommandBar returnValue = null;
			foreach (Microsoft.Office.Core.CommandBar o in parent.CommandBars)
			{
				if (o.Name == name)
				{
					returnValue = o;
					break;
				}
			}
			return returnValue;
		}

		internal void DeleteCommandBar(string name)
		{
			// Deletes only the first bar with this name and then stops.
			foreach (Microsoft.Office.Core.CommandBar o in OutlookHelper.SafeOutlook.ActiveExplorer().CommandBars)
			{
				if (o.Name == name)
				{
					o.Delete();
					break;
				}
			}
		}

		internal void DeleteCommandBarPopup(string name, Office.CommandBar bar)
		{
			foreach (object control in bar.Controls)
			{
				// The cast with as skips controls that are not popups; every popup whose caption
				// matches is deleted.
				Office.CommandBarPopup o = control as Office.CommandBarPopup;
				if (o != null && o.Caption == name)
				{
					o.Delete(Type.Missing);
				}
			}
		}

		internal void DeleteCommandBarButton(Office.CommandBar parent, string buttonName)
		{
			// whereWeAreNow records the last step reached, so the message box names where the
			// failure happened.
			string whereWeAreNow = string.Empty;
			try
			{
				whereWeAreNow = "Enumerate Controls";
				foreach (object o in parent.Controls)
				{
					whereWeAreNow = "Is CommandBarButton";
					if (o is Office.CommandBarButton)
					{
						whereWeAreNow = "Cast as CommandBarButton";
						Office.CommandBarButton theButton = o as Office.CommandBarButton;
						whereWeAreNow = "Get Caption";
						string buttonTag = theButton.Tag;
						whereWeAreNow = "Compare button name";
						// Buttons are matched on Tag, not Caption, because CreateCommandBarButton
						// stores the button name in Tag.
						if (buttonTag == buttonName)
						{
							whereWeAreNow = "Delete found button name";
							theButton.Delete(Type.Missing);
						}
					}
				}
			}
			catch(Exception e)
			{
				MessageBox.Show("DeleteCommandBarButton: " + whereWeAreNow + ":" + e.Message);
			}
		}

		public Office.CommandBarButton CreateCommandBarButton(Office.CommandBar parent, string buttonName, string caption, string imageName, string tooltip)
		{
			Office.CommandBarButton newButton = null;
			string whereWeAreNow = string.Empty;

			try
			{
                Logger.LogInfo("CreateCommandBarButton: Check Command Bar - " + (parent == null ? "Command Bar is null" : "Command Bar OK"));
                Logger.LogInfo("CreateCommandBarButton: Delete Button");
                // Removing any button with the same tag first keeps one button per name across
                // repeated calls.
                DeleteCommandBarButton(parent, buttonName);
                Logger.LogInfo("CreateCommandBarButton: Create Button");
				// Adds a non-temporary button with ID DEFAULT_BUTTON_ID, placed at the end of the
				// bar because Before is missing.
				newButton = (Office.CommandBarButton)parent.Controls.Add(Microsoft.Office.Core.MsoControlType.msoControlButton, DEFAULT_BUTTON_ID, Type.Missing, Type.Missing, false);
                Logger.LogInfo("CreateCommandBarButton: Check Button - " + (newButton == null ? "Button is null" : "Button Created"));

				// An empty imageName skips both the picture and the mask; otherwise both are
				// loaded from resources named by GetImageResourceName.
				if (imageName.Length != 0)
				{
					whereWeAreNow = "img";
                    IPictureDisp img = AssemblyHelper.GetImageResourceAsIPictureDisp(GetImageResourceName(imageName));
                    Logger.LogInfo("CreateCommandBarButton: Get ImgMask");
                    IPictureDisp imgMask = AssemblyHelper.GetImageResourceAsIPictureDisp(GetImageResourceName(imageName, true));
                    Logger.LogInfo("CreateCommandBarButton: Set Picture");
                    newButton.Picture = img;
                    Logger.LogInfo("CreateCommandBarButton: Set Mask");
                    newButton.Mask = imgMask;
                    Logger.LogInfo("CreateCommandBarButton: Mask Complete");
				}
				whereWeAreNow = "Caption";
				newButton.Caption = caption;
				// An empty caption leaves an icon-only button.
				if (caption.Length > 0)
				{
					newButton.Style = Office.MsoButtonStyle.msoButtonIconAndCaption;
				}
				else
				{
					newButton.Style = Office.MsoButtonStyle.msoButtonIcon;
				}
				newButton.TooltipText = tooltip;
				newButton.Tag = buttonName;
				newButton.Visible = true;
			}
			catch(Exception e)
			{
				MessageBox.Show("CreateCommandBarButton: " + whereWeAreNow + ":" + e.Message);
			}

			// Returns null if the failure came before the button was added, or a partly set-up
			// button if a later step failed.
			return newButton;
		}

        internal static string GetImageResourceName(string imgName)
        {
            return GetImageResourceName(imgName, false);
        }

        internal static string GetImageResourceName(string imgName, bool mask)
        {
            Logger.LogInfo("METHOD: GetImageResourceName");
            // Example: with ResourceHostName "AddIn", imgName "Send" and mask true, the result is
            // "AddIn.Images.Send_Mask.bmp". With the empty default host it would be
            // ".Images.Send.bmp".
            string imgResource = OutlookHelper.ResourceHostName + ".Images.";
            imgResource += imgName;
            if (mask) { imgResource += "_Mask"; }
            imgResource += ".bmp";

            Logger.LogInfo("GetImageResourceName::Image Name to retrieve: " + imgResource);

            return imgResource;
        }

        /// <summary>
        /// Static prefix for every image resource name; it must be set before buttons with images
        /// are created.
        /// </summary>
        public static string ResourceHostName 
        {
            get { return OutlookHelper._ResourceHostName; }
            set { OutlookHelper._ResourceHostName = value; }
        }

		internal EXO.ItemProperty CreateItemProperty(EXO.MailItem mail, string propName, string propValue)
		{
			// A null result from Item is treated as "property absent"; the value is set whether
			// the property was found or added.
			EXO.ItemProperty returnValue = mail.ItemProperties.Item(propName);
			if (returnValue == null)
			{
				returnValue = mail.ItemProperties.Add(propName, EXO.OlUserPropertyType.olText, Type.Missing, Type.Missing);
			}
			returnValue.Value = propValue;
			return returnValue;
		}
		#endregion

		#region view
		internal EXO.View CreateView(string viewName, EXO.OlViewType viewType)
		{
			EXO.View returnValue = null;

			// Views are looked up on the Inbox of the MAPI namespace. A view is created only when
			// no view of that name exists, and it is saved for all folders of the same type.
			EXO.NameSpace oNS = OutlookHelper.SafeOutlook.GetNamespace("MAPI");
			EXO.Views oViews = oNS.GetDefaultFolder(EXO.OlDefaultFolders.olFolderInbox).Views;

			foreach (EXO.View v in oViews)
			{
				if (v.Name == viewName)
				{
					returnValue = v;
					break;
				}
			}

			if (returnValue == null)
			{
				returnValue = oViews.Add(viewName, viewType, EXO.OlViewSaveOption.olViewSaveOptionAllFoldersOfType);
			}

			return returnValue;
		}
        #endregion
	}
}
