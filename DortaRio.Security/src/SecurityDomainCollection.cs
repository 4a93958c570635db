using System;
using System.Collections;

namespace DortaRio.Security
{
  /// <summary>
  /// Typed wrapper over CollectionBase. The mutating members are internal, so only this assembly
  /// fills the collection.
  /// </summary>
  public class SecurityDomainCollection : CollectionBase
  {
    #region CollectionBase methods

    internal int Add(SecurityDomain secDomain)
    {
      return List.Add( secDomain );
    }

    internal void Insert(int index, SecurityDomain secDomain)
    {
      List.Insert(index, secDomain);
    }

    internal void Remove(SecurityDomain secDomain)
    {
      List.Remove( secDomain);
    }

    internal bool Contains(SecurityDomain secDomain)
    {
      return List.Contains( secDomain );
    }

    internal void CopyTo( SecurityDomain[] array, int index )
    {
      List.CopyTo( array, index );
    }

    public int IndexOf(SecurityDomain secDomain)
    {
      return List.IndexOf( secDomain );
    }

    /// <summary>
    /// First match by ordinal, case-sensitive name, or null when none matches.
    /// </summary>
    public SecurityDomain Find( string secDomainName )
    {
      foreach( SecurityDomain domain in List )
      {
        if( domain.DomainName == secDomainName )
        {
          return domain;
        }
      }
      return null;
    }

    /// <summary>
    /// Return true if security role is present in some domain in this collection
    /// of security domains.
    /// </summary>
    /// <param name="secRoleName">name of the role to look for</param>
    /// <returns>true if some domain holds the role</returns>
    public bool IsInRole( string secRoleName )
    {
      
      // True when any domain holds a role of that name, and the search stops at the first hit. An
      // empty collection gives false. Role names compare ordinally and case-sensitively.
      bool found = false;
      
      foreach( SecurityDomain domain in List )
      {
        if( domain.Roles.IsInRole( secRoleName ) )
        {
          found = true;
          break;
        }
      }
      return found;
    }


    public SecurityDomain this[int index]
    {
      get
      {
        return (SecurityDomain) List[index];
      }

      // The setter is public, unlike Add and Insert.
      set
      {
        List[index]=value;
      }
     }
    #endregion
  }
}
