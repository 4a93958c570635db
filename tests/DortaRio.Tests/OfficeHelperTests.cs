/*
 * Exercises the Office helpers against the stubs and real per-user storage: encrypted
 * configuration files, Base64 text, Outlook profile data in the current user's registry, command
 * bars and buttons, and the compare key. Tests that touch disk or the registry use a GUID-based
 * name and remove what they made in finally. ResourceHostName and AssemblyHelper.CurrentAssembly
 * are static, so what one test sets here stays set for the others.
 */
using System.IO;
using DortaRio.Diagnostics;
using DortaRio.OfficeHelper;
using DortaRio.Security;
using Microsoft.Office.Core;
using Microsoft.Win32;
using Xunit;

namespace DortaRio.Tests
{
	public class OfficeHelperTests
	{
		private static ConfigurationFile NewConfigurationFile()
		{
			// A fresh application name per call keeps the files of separate tests and runs apart.
			return new ConfigurationFile("DortaRioTests" + System.Guid.NewGuid().ToString("N"), "config.dt");
		}

		[Fact]
		public void ConfigurationFileKeepsDataEncrypted()
		{
			ConfigurationFile file = NewConfigurationFile();
			Assert.False(file.Exists);
			file.WriteData("stored text");
			// A second instance built from the same names must find and decrypt what the first one
			// wrote.
			ConfigurationFile again = new ConfigurationFile(file.ApplicationName, file.FileName);
			try
			{
				Assert.True(again.Exists);
				Assert.Equal("stored text", again.ReadData());
				Assert.EndsWith(file.ApplicationName + "\\config.dt", again.FilePath);
				// The plain text must not appear in the file, which shows the stored form is
				// encrypted.
				Assert.DoesNotContain("stored", File.ReadAllText(again.FilePath));
				Assert.True(again.GetFileInfo().Length > 0);
			}
			finally
			{
				Directory.Delete(file.ConfigDirectory, true);
			}
		}

		[Fact]
		public void EncodingRoundTrips()
		{
			// The exact output for one non-ASCII character pins the text encoding used before
			// Base64. The round trip below covers umlauts, sharp s and CJK characters.
			Assert.Equal("w6k=", Encoding.EncodeToBase64("\u00e9"));
			Assert.Equal("Gr\u00fc\u00dfe \u6771\u4eac", Encoding.DecodeFromBase64(Encoding.EncodeToBase64("Gr\u00fc\u00dfe \u6771\u4eac")));
		}

		[Fact]
		public void CurrentUserProfileInfoReadsTheMatchingProfile()
		{
			string profiles = "Software\\Microsoft\\Windows NT\\CurrentVersion\\Windows Messaging Subsystem\\Profiles";
			string profile = "DortaRioTests" + System.Guid.NewGuid().ToString("N");
			using (RegistryKey user = Registry.CurrentUser.CreateSubKey(profiles + "\\" + profile + "\\9375CFF0413111d3B88A00104B2A6676\\0001"))
			{
				// Values are written as UTF-16 bytes ending in a null character, and the expected
				// results come back without that null.
				user.SetValue("Display Name", System.Text.Encoding.Unicode.GetBytes("Jane Doe\0"));
				user.SetValue("001f3001", System.Text.Encoding.Unicode.GetBytes("jane@example.com\0"));
			}
			try
			{
				// Asking with JANE DOE finds the profile written as Jane Doe, so display names
				// match regardless of case. A name that no profile has gives an empty string.
				Assert.Equal("jane@example.com", RegistryHelper.CurrentUserProfileInfo("JANE DOE", "001f3001").ReturnValue);
				Assert.Equal(string.Empty, RegistryHelper.CurrentUserProfileInfo("John Doe", "001f3001").ReturnValue);
			}
			finally
			{
				Registry.CurrentUser.DeleteSubKeyTree(profiles + "\\" + profile);
			}
		}

		[Fact]
		public void CommandBarsAreFoundAgain()
		{
			Outlook.Application outlook = new Outlook.Application();
			OutlookHelper helper = new OutlookHelper(outlook);
			Outlook.Inspector inspector = new Outlook.Inspector();

			CommandBar bar = helper.CreateCommandBar("Tools", MsoBarPosition.msoBarTop);
			CommandBar inspectorBar = helper.CreateCommandBar("Tools", MsoBarPosition.msoBarTop, inspector);

			// Asking again for a bar of the same name on the same window returns the existing bar,
			// and the explorer and the inspector keep separate bars.
			Assert.Same(bar, helper.CreateCommandBar("Tools", MsoBarPosition.msoBarTop));
			Assert.Same(inspectorBar, helper.CreateCommandBar("Tools", MsoBarPosition.msoBarTop, inspector));
			Assert.NotSame(bar, inspectorBar);
			Assert.Single(outlook.ActiveExplorer().CommandBars);

			CommandBarControl button = bar.Controls.Add(MsoControlType.msoControlButton, 1, System.Type.Missing, System.Type.Missing, false);
			bar.Controls.Add(MsoControlType.msoControlPopup, 1, System.Type.Missing, System.Type.Missing, true).Caption = "Menu";
			// DeleteCommandBarPopup is private and reached by reflection. It removes the popup
			// captioned Menu and leaves the button.
			typeof(OutlookHelper).GetMethod("DeleteCommandBarPopup", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(helper, new object[] { "Menu", bar });
			Assert.Same(button, Assert.Single(bar.Controls));
		}

		[Fact]
		public void CommandBarButtonTakesTheCallersImagesAndIsNotDoubled()
		{
			AssemblyHelper.CurrentAssembly = typeof(OfficeHelperTests).Assembly;
			// Both static settings point image lookup at this test assembly.
			OutlookHelper.ResourceHostName = "DortaRio.Tests";
			OutlookHelper helper = new OutlookHelper(new Outlook.Application());
			CommandBar bar = helper.CreateCommandBar("Tools", MsoBarPosition.msoBarTop);
			CommandBarButton iconOnly = null, button = null;

			// Dialogs.Answer presses OK on any message box, and the empty list of titles shows
			// that neither call opened one.
			Assert.Empty(Dialogs.Answer("OK", delegate
			{
				iconOnly = helper.CreateCommandBarButton(bar, "btnSend", "", "Button", "Send it");
				button = helper.CreateCommandBarButton(bar, "btnSend", "Send", "Button", "Send it");
			}));

			// An empty caption gives an icon-only button.
			Assert.Equal(MsoButtonStyle.msoButtonIcon, iconOnly.Style);
			// Creating a button with the same tag leaves one control, the one just returned,
			// carrying the second call's caption, tooltip and style.
			Assert.Same(button, Assert.Single(bar.Controls));
			Assert.Equal("Send", button.Caption);
			Assert.Equal("Send it", button.TooltipText);
			Assert.Equal(MsoButtonStyle.msoButtonIconAndCaption, button.Style);
			// Type 1 is the bitmap picture type that the picture stub reports, for both the
			// picture and the mask.
			Assert.Equal(1, button.Picture.Type);
			Assert.Equal(1, button.Mask.Type);
			Assert.True(button.Visible);
		}

		[Fact]
		public void ProtectAndRandomUseTheCompareKeyAndCheckKeyRefuses()
		{
			OutlookHelper helper = new OutlookHelper(new Outlook.Application(), "test-compare-key");
			// The static Protect and Random decrypt with the key passed to the constructor above,
			// so that key reaches calls made without an instance.
			Assert.Equal("text", Encryptor.Decrypt("test-compare-key", "test-compare-key", OutlookHelper.Protect("text")));
			Assert.Equal("seed", Encryptor.Decrypt("test-compare-key", "test-compare-key", OutlookHelper.Random("seed")));

			ConfigurationFile file = NewConfigurationFile();
			// CheckKey is false when there is no file, and still false when the file holds another
			// name.
			Assert.False(helper.CheckKey(file, "jane"));
			file.WriteData("john");
			try
			{
				Assert.False(helper.CheckKey(file, "jane"));
			}
			finally
			{
				Directory.Delete(file.ConfigDirectory, true);
			}
		}
	}
}
