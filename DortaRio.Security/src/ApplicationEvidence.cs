using System;
using System.Security.Policy;

namespace DortaRio.Security
{
  /// <summary>
  /// This class is simply svc to encapsulate certain application identification. 
  /// </summary>
  public class ApplicationEvidence
  {
    //- An Evidence is the set of info about an application regarding its origin, any 
    //  developer strong names, url, zone, etc. 
    //  This is the most primitive security array, but really the only thing we can 
    //  depend on is the strong name so we can check to see that we are who we say 
    //  we are.
    private string _Zone;
    private string _Url;
    private string _AppName;
    private StrongName _StrongName;

    /// <summary>
    /// Instantiate an ApplicationEvidence object.
    /// </summary>
    public ApplicationEvidence()
    {
      // Fields start empty so the properties return empty strings, not null, when the domain's
      // evidence holds no Zone or Url.
      _Zone = string.Empty;
      _Url = string.Empty;
      _AppName = string.Empty;
      _StrongName = null;

      System.Collections.IEnumerator myEnumerator = null;
      Zone zone = null;
      Url url = null;
      StrongName strongName = null;
  
      try
      {
        // Walks every piece of evidence of the current AppDomain. Each item is tested against all
        // three types, and if a type occurs more than once the last one seen wins.
        myEnumerator = AppDomain.CurrentDomain.Evidence.GetEnumerator();
        while(myEnumerator.MoveNext())
        {
          zone = myEnumerator.Current as Zone;
          url = myEnumerator.Current as Url;
          strongName = myEnumerator.Current as StrongName;

          if(zone != null)
          {
            // Stored as the SecurityZone enum name, e.g. "MyComputer" or "Internet", not as the
            // numeric value.
            _Zone = zone.SecurityZone.ToString();
          }

          if(url != null)
          {
            _Url = url.Value;
          }

          if(strongName != null)
          {
            _StrongName = strongName;
          }
        }
      }
      catch
      {
        throw;
      }
      finally
      {
        zone = null;
        url = null;
        strongName = null;
        myEnumerator = null;
      }
    }

    /// <summary>
    /// Get the Security Zone of the application w.r.t. .NET
    /// </summary>
    public string Zone
    {
      get
      {
        return _Zone;
      }
    }

    /// <summary>
    /// Url where app is hosted from
    /// </summary>
    public string Url
    {
      get
      {
        return _Url;
      }
    }

    /// <summary>
    /// Name of application developer if available from a strong name.
    /// </summary>
    public string AppName
    {
      get
      {
        // Empty string when no strong name was found in the evidence.
        string name = string.Empty;

        if(_StrongName!=null)
        {
          // This is the strong name's Name value.
          name = _StrongName.Name;
        }
        return name;
      }
    }

    /// <summary>
    /// Version of the application if available from a strong name.
    /// </summary>
    public Version AppVersion
    {
      get
      {
        Version version = new Version(0,0,0,0);
        if(_StrongName!=null)
        {
          version = _StrongName.Version;
        }
        return version;
      }
    }
  }
}
