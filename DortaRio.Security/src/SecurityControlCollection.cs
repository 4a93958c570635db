/*
 * A typed list of SecurityControl objects built on CollectionBase. Adding, inserting, removing and
 * copying are internal to the assembly, while IndexOf, Find and the indexer are public.
 */
using System;
using System.Collections;

namespace DortaRio.Security
{
  public class SecurityControlCollection : CollectionBase
  {
    #region CollectionBase methods

    internal int Add(SecurityControl securityCtl)
    {
      return List.Add( securityCtl );
    }

    internal void Insert(int index, SecurityControl securityCtl)
    {
      List.Insert(index, securityCtl);
    }

    internal void Remove(SecurityControl securityCtl)
    {
      List.Remove( securityCtl);
    }

    internal bool Contains(SecurityControl securityCtl)
    {
      return List.Contains( securityCtl );
    }

    internal void CopyTo( SecurityControl[] array, int index )
    {
      List.CopyTo( array, index );
    }

    public int IndexOf(SecurityControl securityCtl)
    {
      return List.IndexOf( securityCtl );
    }

    /// <summary>
    /// Returns the first control whose name equals the argument under case-sensitive ordinal
    /// comparison, or null when none does, so a later duplicate name is never returned.
    /// </summary>
    public SecurityControl Find( string securityCtlName )
    {
      foreach( SecurityControl ctl in List )
      {
        if( ctl.ControlName == securityCtlName )
        {
          return ctl;
        }
      }
      return null;
    }

    public SecurityControl this[int index]
    {
      get
      {
        return (SecurityControl) List[index];
      }

      set
      {
        List[index]=value;
      }
    }
    #endregion
  }
}
