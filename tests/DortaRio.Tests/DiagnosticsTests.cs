/*
 * Checks the diagnostics helpers against real folders: the logger's static switches and log file
 * names, embedded resources read through AssemblyHelper, and the three outcomes of
 * IOHelper.VerifyDirectory. Each test works in its own new folder under the temp path. Logger and
 * AssemblyHelper are static and shared, and the assembly-wide switch-off of test parallelization
 * in Dialogs.cs keeps tests from clashing over them.
 */
using System;
using System.Drawing;
using System.IO;
using DortaRio.Diagnostics;
using Xunit;

namespace DortaRio.Tests
{
	public class DiagnosticsTests
	{
		internal static string NewFolder()
		{
			// A GUID keeps the folders of separate runs apart. The trailing separator lets callers
			// append names directly, as folder + "made" does below.
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()) + Path.DirectorySeparatorChar;
			Directory.CreateDirectory(folder);
			return folder;
		}

		[Fact]
		public void LogInfoWritesTheCallerOnlyWhenEnabledAndLogExceptionAlways()
		{
			Logger.LogDirectory = NewFolder();
			Logger.LoggingEnabled = false;
			Logger.LogInfo("not written");
			Logger.LogException(new InvalidOperationException("boom"));
			// With logging off, the info line leaves no daily log, yet the exception still gets
			// its own EX_ file containing the message.
			Assert.False(File.Exists(Logger.GetLogFileName()));
			string exception = Assert.Single(Directory.GetFiles(Logger.LogDirectory, "EX_*.AppException"));
			Assert.Contains("boom", File.ReadAllText(exception));

			Logger.LoggingEnabled = true;
			try
			{
				Logger.LogInfo("written");
				Logger.Log("plain");
			}
			finally
			{
				// Logging is switched back off even on failure, since the setting is static and
				// would carry into other tests.
				Logger.LoggingEnabled = false;
			}
			string[] lines = File.ReadAllLines(Logger.GetLogFileName());
			// LogInfo records the calling method's name before the double colon, while Log leaves
			// that part empty.
			Assert.EndsWith("|" + nameof(LogInfoWritesTheCallerOnlyWhenEnabledAndLogExceptionAlways) + "::written", lines[0]);
			Assert.EndsWith("|::plain", lines[1]);
			Assert.StartsWith(Logger.LogDirectory, Logger.GetLogFileName());
			Assert.EndsWith(string.Format("_{0}_{1}_{2}.log", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day), Logger.GetLogFileName());
		}

		[Fact]
		public void EmbeddedResourcesAreRead()
		{
			AssemblyHelper.CurrentAssembly = typeof(DiagnosticsTests).Assembly;
			Image image = AssemblyHelper.GetImageResource("DortaRio.Tests.Images.Button.bmp");
			Assert.Equal(new Size(16, 16), image.Size);
			Assert.StartsWith("<?xml", AssemblyHelper.GetStringResource("DortaRio.Tests.Credentials.xml"));

			stdole.IPictureDisp picture = AssemblyHelper.GetImageResourceAsIPictureDisp("DortaRio.Tests.Images.Button.bmp");
			Assert.Equal(1, picture.Type);
			// At 96 DPI, 16 pixels give 16 * 2540 / 96 = 423.33 HIMETRIC units, which the picture
			// stub rounds to 423.
			Assert.Equal(423, picture.Width);
			Assert.Equal(423, picture.Height);
			string applicationData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData).TrimEnd('\\') + "\\";
			Assert.StartsWith(applicationData, AssemblyHelper.AppDataDirectory);
			// The trailing backslash matters because names are appended straight to this folder,
			// as UserSettings does with UserSettings.xml.
			Assert.EndsWith("\\", AssemblyHelper.AppDataDirectory);
			Assert.True(AssemblyHelper.AppDataDirectory.Length > applicationData.Length);
		}

		[Fact]
		public void VerifyDirectoryFindsMakesOrFails()
		{
			string folder = NewFolder();
			Assert.True(IOHelper.VerifyDirectory(folder));
			Assert.True(IOHelper.VerifyDirectory(folder + "made"));
			Assert.True(Directory.Exists(folder + "made"));
			File.WriteAllText(folder + "file", "");
			// A path running through an existing file cannot be created, and VerifyDirectory
			// reports that as false rather than throwing.
			Assert.False(IOHelper.VerifyDirectory(folder + "file/below"));
		}
	}
}
