/*
 * Holds one registration record and converts it to and from a single Registration XML element
 * whose keyValue attribute guards the other attributes. GetXml writes the element with a
 * placeholder in keyValue, encrypts that whole text using the mail name as both key and IV, and
 * puts the result in place of the placeholder. The string constructor reverses this by restoring
 * the placeholder and checking that the same encryption gives the stored value. A round trip only
 * passes when the parsed text is exactly what GetXml produced, including attribute order, spacing
 * and quoting. Expired and TrialExpiration give a thirty-day trial counted from ActivationDate.
 */
using System;
using System.Xml;
using System.Globalization;
using System.Text;
using DortaRio.Security;

namespace DortaRio.Security
{
  /// <summary>
  /// Handles all necessary registration queries that need to be asked to determine registration...
  /// </summary>
  public class Registration
  {
    #region Instance Member Area

    private string _UserMailName       = string.Empty;
    private string _MajorVersion       = string.Empty;
    private string _MinorVersion       = string.Empty;
    private string _RevisionVersion    = string.Empty;
    private string _BuildVersion       = string.Empty;
    private string _OutlookVersion     = string.Empty;

    private DateTime _ActivationDate   = DateTime.MinValue;
    private bool     _Activated        = false;

    private DateTime _RegistrationDate = DateTime.MinValue;
    private bool     _Registered       = false;
    private string   _RegistrationKey  = string.Empty;
    private string   _KeyValue         = string.Empty;

    /// <summary>
    /// MIN_DATE is parsed with SHORT_DATE_FORMAT as the default for both dates. LONG_DATE_FORMAT
    /// must match the way GetXml writes dates, because the parsing constructor reads them back with
    /// ParseExact.
    /// </summary>
    private readonly string MIN_DATE = "01/01/1980";
    private readonly string LONG_DATE_FORMAT = @"%M\/%d\/yyyy %H:%m:%s tt";
    private readonly string SHORT_DATE_FORMAT = @"%M\/%d\/yyyy";

    #endregion

    public Registration()
    {
      _RegistrationDate = DateTime.ParseExact( MIN_DATE, SHORT_DATE_FORMAT, CultureInfo.InvariantCulture);
      _ActivationDate = DateTime.ParseExact(MIN_DATE, SHORT_DATE_FORMAT, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Constructs a registration from a string of XML retrieved from the registration file.
    /// </summary>
    /// <param name="xmlData">xml data</param>
    public Registration( string xmlData ) : this()
    {
      // Any failure is logged and rethrown, so no partly filled object reaches the caller. This
      // includes a missing Registration element or attribute, where GetNamedItem returns null and
      // reading Value throws.
      try
      {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml( xmlData );

        XmlNode node = doc.SelectSingleNode( "//Registration" );

        _UserMailName       = node.Attributes.GetNamedItem("mailName").Value;
        _MajorVersion       = node.Attributes.GetNamedItem("majorVersion").Value;
        _MinorVersion       = node.Attributes.GetNamedItem("minorVersion").Value;
        _RevisionVersion    = node.Attributes.GetNamedItem("revisionVersion").Value;
        _BuildVersion       = node.Attributes.GetNamedItem("buildVersion").Value;
        _OutlookVersion     = node.Attributes.GetNamedItem("outlookVersion").Value;

        CultureInfo enUS = new CultureInfo("en-US");
        string dtString = node.Attributes.GetNamedItem("activationDate").Value;
        _ActivationDate     = DateTime.ParseExact( dtString , LONG_DATE_FORMAT , CultureInfo.InvariantCulture );

        // Only the exact text True counts as true, which matches what GetXml writes from
        // bool.ToString. Any other value, including lowercase true, gives false.
        _Activated          = node.Attributes.GetNamedItem("activated").Value=="True"?true:false;


        dtString = node.Attributes.GetNamedItem("registrationDate").Value;
        _RegistrationDate   = DateTime.ParseExact( dtString, LONG_DATE_FORMAT , CultureInfo.InvariantCulture ); 

        _Registered         = node.Attributes.GetNamedItem("registered").Value=="True"?true:false;
        _RegistrationKey    = node.Attributes.GetNamedItem("registrationKey").Value;
        _KeyValue           = node.Attributes.GetNamedItem("keyValue").Value;
      
        // Putting the placeholder back in place of the stored value rebuilds the text that GetXml
        // encrypted. A change to any other attribute then gives a different ciphertext, and the
        // check throws.
        string justTheData = xmlData.Replace( _KeyValue, "<<KEYVALUE>>" );
        if( _KeyValue != Encryptor.Encrypt(_UserMailName,_UserMailName, justTheData ) )
        {
          throw new ApplicationException("Invalid Registration value");
        }
      }
      catch( Exception e )
      {
        DortaRio.Diagnostics.Logger.LogException( e );
        throw;
      }
    }

    public bool Expired
    {
      // Activation at some moment T gives a TrialExpiration of T plus 30 days, which is compared
      // with the local clock. With the default activation date, Expired is true.
      get{ return TrialExpiration < DateTime.Now; }
    }

    /// <summary>
    /// Gets the Trial Expiration DateTime (in Local Time).
    /// </summary>
    public DateTime TrialExpiration
    {
      get
      {
        return ActivationDate.AddDays(30);
      }
    }
    
    public string GetXml()
    {
      StringBuilder sb = new StringBuilder(1000);

      CultureInfo enUS = new CultureInfo("en-US");
      // Dates here are formatted with the current culture, while the constructor parses them with
      // the invariant culture.
      string activationDate = ActivationDate.ToString( LONG_DATE_FORMAT );
      string registrationDate = RegistrationDate.ToString( LONG_DATE_FORMAT );

      sb.AppendFormat( "<Registration " +
        "mailName='{0}' " +
        "majorVersion='{1}' " +
        "minorVersion='{2}'  " +
        "revisionVersion='{3}' " +
        "buildVersion='{4}' " +
        "outlookVersion='{5}'  " +
        "activated='{6}' " +
        "activationDate='{7}'  " +
        "registered='{8}' " +
        "registrationDate='{9}' " +
        "keyValue='<<KEYVALUE>>'  " +
        "registrationKey='{10}' " +
        "/>" ,
         UserMailName,
         MajorVersion,
         MinorVersion,
         RevisionVersion,
         BuildVersion,
         OutlookVersion,
         Activated,
         activationDate,
         Registered,
         registrationDate,
         RegistrationKey);

      // This call also updates _KeyValue, so every call to GetXml resets it from the current
      // property values.
      _KeyValue = Encryptor.Encrypt( _UserMailName, _UserMailName, sb.ToString() );
      string retData =  sb.ToString().Replace("<<KEYVALUE>>",_KeyValue);
      return retData;
    }

      #region Properties
    public string UserMailName
    {
      get{ return _UserMailName; }
      set{ _UserMailName = value; }

    }

    public string MajorVersion
    {
      get{ return _MajorVersion; }
      set{ _MajorVersion = value; }
    }

    public string MinorVersion
    {
      get{ return _MinorVersion; }
      set{ _MinorVersion = value; }
    }

    public string RevisionVersion
    {
      get{ return _RevisionVersion; }
      set{ _RevisionVersion = value; }
    }

    public string BuildVersion
    {
      get{ return _BuildVersion; }
      set{ _BuildVersion = value; }
    }

    public string OutlookVersion
    {
      get{ return _OutlookVersion; }
      set{ _OutlookVersion = value; }
    }

    public bool Activated
    {
      get{ return _Activated; }
      set{ _Activated = value; }
    }
    public System.DateTime ActivationDate
    {
      get{ return _ActivationDate; }
      set{ _ActivationDate = value; }
    }

    public bool Registered
    {
      get{ return _Registered; }
      set{ _Registered = value; }
    }

    public System.DateTime RegistrationDate
    {
      get{ return _RegistrationDate; }
      set{ _RegistrationDate = value; }
    }
    public string RegistrationKey
    {
      get{ return _RegistrationKey; }
      set{ _RegistrationKey = value; }
    }
    public string KeyValue
    {
      get
      {
        // The getter rebuilds the XML to refresh _KeyValue, so a value assigned through the setter
        // is replaced on the next read.
        GetXml();
        return _KeyValue;  
      } 

      set
      {
        _KeyValue = value;
      }

    }
    #endregion
  }
}
