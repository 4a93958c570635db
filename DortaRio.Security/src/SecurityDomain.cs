/*
 * Reads one domain element: first its required name attribute, then its SecurityControl and
 * SecurityRole children into two collections exposed through getter-only properties.
 */
using System;
using System.Xml;

namespace DortaRio.Security
{
	public class SecurityDomain
	{
    private string _DomainName  = string.Empty;
    private SecurityControlCollection _SecurityControls = new SecurityControlCollection();
    private SecurityRoleCollection _SecurityRoles = new SecurityRoleCollection();

    /// <summary>
    /// A missing name throws before any child is read. A bad control or role child throws from its
    /// own constructor, which aborts construction of the whole domain.
    /// </summary>
    public SecurityDomain( XmlNode node )
    {
      if( node.Attributes.GetNamedItem("name")==null )
      {
        throw new ApplicationException("Security Domain was missing a domain name");
      }
      _DomainName   = node.Attributes.GetNamedItem("name").Value;

      PopulateSecurityControls(node);
      PopulateSecurityRoles(node);
    }

    private void PopulateSecurityControls( XmlNode node )
    {
      // These paths are relative to node, so only the SecurityControls containers directly under
      // this domain are read, and a domain without one gets an empty collection.
      foreach( XmlNode control in node.SelectNodes("SecurityControls/SecurityControl" ))
      {
        SecurityControl ctrl = new SecurityControl( control );
        _SecurityControls.Add( ctrl );
      }
    }

    private void PopulateSecurityRoles( XmlNode node )
    {
      foreach( XmlNode role in node.SelectNodes( "SecurityRoles/SecurityRole" ))
      {
        SecurityRole userRole = new SecurityRole( role );
        _SecurityRoles.Add( userRole );
      }
    }
    #region Member Properties

    public string DomainName
    {
      get{ return _DomainName; }
      set{ _DomainName = value; }
    }

    public SecurityControlCollection SecurityControls
    {
      get{ return _SecurityControls; }
    }

    public SecurityRoleCollection Roles
    {
      get{ return _SecurityRoles; }
    }
    #endregion
  }
}
