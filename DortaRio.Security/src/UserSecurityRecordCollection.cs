/*
 * A list of user security records on CollectionBase; only code in this assembly can add to it.
 */
using System;
using System.Collections;

namespace DortaRio.Security
{
  public class UserSecurityRecordCollection : CollectionBase
  {
    #region CollectionBase methods

    internal int Add(UserSecurityRecord record)
    {
      return List.Add( record );
    }
    #endregion
  }
}
