using System;
using System.Xml;

namespace DortaRio.Security
{
	/// <summary>
	/// SecurityControl exposes the name of a control's name and the level of access allowed.
	/// </summary>
  public class SecurityControl
  {
    #region Instance Members
    private string _ControlName  = string.Empty;
    private string _Access       = string.Empty;
    #endregion

    /// <summary>
    /// Constructor Format for this XML attribute is as follows...
    /// </summary>
    /// <param name="node">XmlNode </param>
    public SecurityControl( XmlNode node )
    {
      // Both attributes are required. A missing one throws before either field is set, so no
      // half-filled control is built.
      if( node.Attributes.GetNamedItem("name")==null )
      {
        throw new ApplicationException("Security Control was missing a control name");
      }
      if( node.Attributes.GetNamedItem("access")==null )
      {
        throw new ApplicationException("Security Control was missing an access level");
      }

      _ControlName   = node.Attributes.GetNamedItem("name").Value;
      _Access        = node.Attributes.GetNamedItem("access").Value;
    }

    #region Member Properties
    public string ControlName
    {
      get{ return _ControlName; }
      set{ _ControlName = value; }
    }

    public string Access
    {
      get{ return _Access; }
      set{ _Access = value; }
    }
    #endregion
  }
}
