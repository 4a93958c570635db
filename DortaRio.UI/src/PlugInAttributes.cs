/*
 * Two attributes, allowed on classes only, that carry a plug-in's name and description as
 * read-only strings fixed by the constructor argument; a null argument is stored as null.
 */
using System;

namespace DortaRio.UI
{
	[AttributeUsage(AttributeTargets.Class)]
	public class PlugInNameAttribute : System.Attribute
	{
		private string _PlugInName = string.Empty;
		public PlugInNameAttribute(string name) : base()
		{
			_PlugInName = name;
		}
		public string PlugInName
		{
			get{return _PlugInName;}
		}
	}
	[AttributeUsage(AttributeTargets.Class)]
	public class PlugInDescriptionAttribute : System.Attribute
	{
		private string _PlugInDescription = string.Empty;
		public PlugInDescriptionAttribute(string desc) : base()
		{
			_PlugInDescription = desc;
		}
		public string PlugInDescription
		{
			get{return _PlugInDescription;}
		}
	}
}
