/*
 * Holds the name of one security role taken from an XML element's name attribute, and construction
 * throws ApplicationException when that attribute is absent.
 */
using System;
using System.Xml;

namespace DortaRio.Security
{
	/// <summary>
	/// Maintains name of a security role in the system
	/// </summary>
	public class SecurityRole
	{
    private string _RoleName    = string.Empty;

    public SecurityRole( XmlNode node )
    {
      if( node.Attributes.GetNamedItem("name")==null )
      {
        throw new ApplicationException("Security Role was missing a role name");
      }
      _RoleName = node.Attributes.GetNamedItem("name").Value;
    }

    #region Member Properties

    public string RoleName
    {
      get{ return _RoleName; }
      set{ _RoleName = value; }
    }

    #endregion
	}
}
