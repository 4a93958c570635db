/*
 * Ensures a directory exists, creating it when absent, and reports the outcome as a bool instead
 * of throwing. Both the existence check and the creation trap exceptions, log the message through
 * Logger.LogInfo and return false.
 */
using System;

namespace DortaRio.Diagnostics
{
    public class IOHelper
    {
        private IOHelper()
        { }

        public static bool VerifyDirectory(string path)
        {
            // verify the installation directory exists
            Logger.LogInfo("Verifying Directory: " + path);
            try
            {
                // A true result returns at once; a false result falls through to creation.
                if (System.IO.Directory.Exists(path))
                {
                    Logger.LogInfo("Directory Exists: " + path);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Logger.LogInfo("Error verifying directory (" + path + ") exists: " + ex.Message);
                return false;
            }

            // if we find we need to - create it
            try
            {
                Logger.LogInfo("Directory Exists: " + path);
                // CreateDirectory also creates any missing parent directories, and it succeeds if
                // the path already exists.
                System.IO.Directory.CreateDirectory(path);
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogInfo("Error creating directory (" + path + "): " + ex.Message);
                return false;
            }
        }
    }
}
