/*
 * Searches the current user's messaging profiles in the registry for an entry whose binary
 * "Display Name" matches a user name. It then returns another named binary value from that entry,
 * decoded as text. The search walks the Profiles root, each profile, a fixed subkey, and each
 * entry under it. Results and failure messages travel back in a RequestInfo rather than as
 * exceptions.
 */
using System;
using Microsoft.Win32;
using System.Text;

namespace DortaRio.OfficeHelper
{
    public class RegistryHelper
    {
        public RegistryHelper()
        {}

        private static readonly string _REG_ProfilesRoot = "Software\\Microsoft\\Windows NT\\CurrentVersion\\Windows Messaging Subsystem\\Profiles";
        private static readonly string _REG_SubKey = "9375CFF0413111d3B88A00104B2A6676";

        public static RequestInfo CurrentUserProfileInfo(string userName, string key)
        {
            RequestInfo returnValue = new RequestInfo();
            try
            {
                RegistryKey profilesKey = Registry.CurrentUser.OpenSubKey(_REG_ProfilesRoot);
                if (profilesKey != null)
                {
                    // Every profile and entry is checked without stopping. If several entries
                    // match, later ones overwrite ReturnValue; if none match, or the value is
                    // missing, ReturnValue stays empty.
                    foreach (String profile in profilesKey.GetSubKeyNames())
                    {
                        RegistryKey subKey = profilesKey.OpenSubKey(profile);
                        if (subKey != null)
                        {
                            RegistryKey userBase = subKey.OpenSubKey(_REG_SubKey);
                            if (userBase != null)
                            {
                                foreach (string userProfile in userBase.GetSubKeyNames())
                                {
                                    RegistryKey userProfileSubKey = userBase.OpenSubKey(userProfile);
                                    if (userProfileSubKey != null)
                                    {
                                        byte[] displayName = userProfileSubKey.GetValue("Display Name") as byte[];
                                        if (displayName != null)
                                        {
                                            string displayNameValue = UnicodeStringFromBinary(displayName);
                                            // Case-insensitive comparison through ToLower. A null
                                            // userName throws here once a display name is read,
                                            // and the catch turns that into ExceptionMessage.
                                            if (userName.ToLower() == displayNameValue.ToLower())
                                            {
                                                byte[] theKey = userProfileSubKey.GetValue(key) as byte[];
                                                if (theKey != null)
                                                {
                                                    string keyValue = UnicodeStringFromBinary(theKey);
                                                    returnValue.ReturnValue = keyValue;
                                                }
                                            }
                                        }
                                        userProfileSubKey.Close();
                                    }
                                }
                                if (userBase != null) { userBase.Close();}
                            }
                            if (subKey != null) { subKey.Close(); }
                        }
                    }
                    profilesKey.Close();
                }
            }
            catch (Exception e)
            {
                returnValue.ReturnValue = string.Empty;
                returnValue.ExceptionMessage = e.Message;
            }

            return returnValue;
        }

        /// <summary>
        /// Decodes the bytes as UTF-16 little-endian. Single NUL characters are dropped, and two
        /// NULs in a row end the string. Characters 'A',0,'B' give "AB", while 'A',0,0,'B' give
        /// "A".
        /// </summary>
        private static string UnicodeStringFromBinary(byte[] bytes)
        {
            string returnValue = string.Empty;
            char[] chars = System.Text.Encoding.Unicode.GetChars(bytes);
            bool endOfString = false;
            foreach (char c in chars)
            {
                if (c != 0)
                {
                    returnValue += c;
                    endOfString = false;
                }
                else
                {
                    if (endOfString)
                    {
                        break;
                    }
                    endOfString = true;
                }
            }
            return returnValue;
        }

    }

    /// <summary>
    /// Carries a lookup result. An empty ReturnValue with an empty ExceptionMessage means nothing
    /// was found, and a non-empty ExceptionMessage means the lookup failed.
    /// </summary>
    public class RequestInfo
    {
        public RequestInfo()
        { }

        public RequestInfo(string returnValue, string exceptionMessage)
        {
            _ReturnValue = returnValue;
            _ExceptionMessage = exceptionMessage;
        }

        #region Constants and Variables
        private string _ReturnValue = string.Empty;
        private string _ExceptionMessage = string.Empty;
        #endregion

        #region Properties
        public string ReturnValue 
        {
            get {return _ReturnValue; }
            set { _ReturnValue = value; }
        }
        
        public string ExceptionMessage
        {
            get { return _ExceptionMessage; }
            set { _ExceptionMessage = value; }
        }

        #endregion 
    }
}
