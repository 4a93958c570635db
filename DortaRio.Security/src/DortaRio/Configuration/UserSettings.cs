using System.IO;
using System.Xml;
using DortaRio.Diagnostics;

namespace DortaRio.Configuration
{
	/// <summary>
	/// The current user's settings: name and value pairs kept in one XML file in the per-user
	/// application data folder.
	/// </summary>
	public class UserSettings
	{
		private XmlDocument _Document = new XmlDocument();

		protected UserSettings()
		{
			if (File.Exists(FilePath))
				_Document.Load(FilePath);
			else
				_Document.LoadXml("<UserSettings/>");
		}

		private static string FilePath
		{
			get { return AssemblyHelper.AppDataDirectory + "UserSettings.xml"; }
		}

		/// <summary>
		/// Reads the current user's stored settings.
		/// </summary>
		public static UserSettings GetUserSettings()
		{
			return new UserSettings();
		}

		/// <summary>
		/// The stored value, or string.Empty for a name never written.
		/// </summary>
		public string ReadSetting(string name)
		{
			XmlElement setting = FindSetting(name);
			return setting == null ? string.Empty : setting.GetAttribute("value");
		}

		/// <summary>
		/// Stores the value at once, so that a later GetUserSettings() reads it back.
		/// </summary>
		public void WriteSetting(string name, string value)
		{
			XmlElement setting = FindSetting(name);
			if (setting == null)
			{
				setting = _Document.CreateElement("Setting");
				setting.SetAttribute("name", name);
				_Document.DocumentElement.AppendChild(setting);
			}
			setting.SetAttribute("value", value);

			IOHelper.VerifyDirectory(AssemblyHelper.AppDataDirectory);
			_Document.Save(FilePath);
		}

		private XmlElement FindSetting(string name)
		{
			foreach (XmlElement setting in _Document.DocumentElement.ChildNodes)
			{
				if (setting.GetAttribute("name") == name)
					return setting;
			}
			return null;
		}
	}
}
