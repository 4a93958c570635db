/*
 * Builds a user's record from an XML node. The name attribute is required. Each SecurityDomain
 * element under SecurityDomains becomes a SecurityDomain object in the record's collection.
 */
using System;
using System.Xml;

namespace DortaRio.Security
{
  /// <summary>
  /// Maintains a user's name and the security domains the user belongs to.
  /// </summary>
  public class UserSecurityRecord
  {
    private string _UserName  = string.Empty;
    private SecurityDomainCollection _SecurityDomains = new SecurityDomainCollection();

    public UserSecurityRecord( XmlNode node )
    {
      // A node without a name attribute is refused with ApplicationException before any domain is
      // read.
      if( node.Attributes.GetNamedItem("name")==null )
      {
        throw new ApplicationException("User Security Record was missing a user name");
      }
      _UserName   = node.Attributes.GetNamedItem("name").Value;

      PopulateSecurityDomains(node);
    }

    private void PopulateSecurityDomains( XmlNode node )
    {
      // The path is relative to the node. With no matching elements the collection stays empty and
      // is never null, because the field is created at construction.
      foreach( XmlNode domain in node.SelectNodes( "SecurityDomains/SecurityDomain" ))
      {
        SecurityDomain securityDomain = new SecurityDomain( domain );
        _SecurityDomains.Add( securityDomain );
      }
    }
    #region Member Properties

    public string UserName
    {
      get{ return _UserName; }
    }

    public SecurityDomainCollection SecurityDomains
    {
      get{ return _SecurityDomains; }
    }
    #endregion
  }
}
