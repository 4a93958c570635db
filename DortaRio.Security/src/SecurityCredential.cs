/*
 * Builds a collection of UserSecurityRecord objects from the UserRecord elements of a credentials
 * XML document when constructed.
 */
using System.Xml;

namespace DortaRio.Security
{
  /// <summary>
  /// Summary description for SecurityCredential.
  /// </summary>
  public class SecurityCredential
  {
    private UserSecurityRecordCollection _Records = new UserSecurityRecordCollection();

    public SecurityCredential( XmlNode node )
    {
      PopulateSecurityRecords(node);  
    }

    private void PopulateSecurityRecords( XmlNode node )
    {
      // The path starts with //, so it searches the whole owning document from its root rather
      // than only below node, and adds every UserRecord found under any Credentials element.
      foreach( XmlNode userNode in node.SelectNodes( "//Credentials/UserRecord" ) )
      {
        UserSecurityRecord record = new UserSecurityRecord(userNode );
        _Records.Add( record );
      }
    }

    public UserSecurityRecordCollection UserSecurityRecords
    {
      get{ return _Records; }
      set{ _Records = value; }
    }
  }
}
