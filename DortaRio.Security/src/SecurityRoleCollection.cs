/*
 * A typed CollectionBase list of SecurityRole objects that can only be changed through internal
 * methods and is searched by name through Find or IsInRole.
 */
using System;
using System.Collections;

namespace DortaRio.Security
{  
  public class SecurityRoleCollection : CollectionBase
  {
    #region CollectionBase methods

    internal int Add(SecurityRole secRole)
    {
      return List.Add( secRole );
    }

    internal void Insert(int index, SecurityRole secRole)
    {
      List.Insert(index, secRole);
    }

    internal void Remove(SecurityRole secRole)
    {
      List.Remove( secRole);
    }

    internal bool Contains(SecurityRole secRole)
    {
      return List.Contains( secRole );
    }

    internal void CopyTo( SecurityRole[] array, int index )
    {
      List.CopyTo( array, index );
    }

    public int IndexOf(SecurityRole secRole)
    {
      return List.IndexOf( secRole );
    }

    /// <summary>
    /// Returns the first role with that exact name, or null when there is none.
    /// </summary>
    public SecurityRole Find( string secRoleName )
    {
      foreach( SecurityRole role in List )
      {
        if( role.RoleName == secRoleName )
        {
          return role;
        }
      }
      return null;
    }

    /// <summary>
    /// Uses the same case-sensitive ordinal match as Find and stops at the first hit. For example,
    /// with roles Admin and User, IsInRole("admin") is false and IsInRole("User") is true.
    /// </summary>
    public bool IsInRole( string secRoleName )
    {
      bool found = false;

      foreach( SecurityRole role in List )
      {
        if( role.RoleName == secRoleName )
        {
          found = true;
          break;
        }
      }
      return found;
    }


    public SecurityRole this[int index]
    {
      get
      {
        return (SecurityRole) List[index];
      }

      set
      {
        List[index]=value;
      }
     }
    #endregion
  }
}
