/*
 * Loads embedded manifest resources from an assembly chosen by the caller, and builds a per-user
 * application data path. CurrentAssembly is shared static state and must be assigned before any
 * resource method runs. GetImageResourceAsIPictureDisp builds on GetImageResource, and each image
 * step is traced through Logger.LogInfo.
 */
using System;
using System.Reflection;
using System.IO;

namespace DortaRio.Diagnostics
{
    public class AssemblyHelper
    {
        #region private members...
        /// <summary>
        /// Holds the assembly whose embedded resources are read; it stays null until
        /// CurrentAssembly is assigned.
        /// </summary>
        private static Assembly _CurrentAssembly = null;
        #endregion

        /// <summary>
        /// Private so the class cannot be instantiated; every member is static.
        /// </summary>
        private AssemblyHelper()
        {

        }

        #region public properties...
        public static string AppDataDirectory
        {
            get
            {
                string directoryName = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                // Adds a backslash only when one is missing, so the fixed subfolder joins with
                // exactly one separator. For example, ...\Roaming becomes ...\Roaming\ and then
                // gets the subfolder with its own trailing backslash. The folder is not created
                // here.
                if (!directoryName.EndsWith("\\"))
                    directoryName += "\\";

                directoryName += "SayItSafe\\";

                return directoryName;
            }
        }

        public static System.Reflection.Assembly CurrentAssembly
        {
            set { _CurrentAssembly = value; }
            get { return _CurrentAssembly; }
        }
        #endregion

        #region public methods...
        public static System.Drawing.Image GetImageResource(string resourceName)
        {
            Logger.LogInfo("METHOD: GetImageResource");
            Logger.LogInfo("GetImageResource::Retrieve Resource: " + resourceName);
            Stream stream = CurrentAssembly.GetManifestResourceStream(resourceName);
            // GetManifestResourceStream returns null when the name matches no resource, so this
            // entry records which case occurred before the image is decoded.
            Logger.LogInfo("GetImageResource::Check Stream: " + (stream == null ? "Stream is null" : "Stream is created"));
            Logger.LogInfo("GetImageResource::Cast to Image");
            System.Drawing.Image image = System.Drawing.Image.FromStream(stream);
            Logger.LogInfo("GetImageResource::Return Image");
            return image;
        }

        public static stdole.IPictureDisp GetImageResourceAsIPictureDisp(string resourceName)
        {
            Logger.LogInfo("METHOD: GetImageResourceAsIPictureDisp");
            Logger.LogInfo("GetImageResourceAsIPictureDisp::Retrieve Resource: " + resourceName);
            Logger.LogInfo("GetImageResourceAsIPictureDisp::GetImageResource");
            System.Drawing.Image image = GetImageResource(resourceName);
            Logger.LogInfo("GetImageResourceAsIPictureDisp::Cast to IPictureDisp");
            // Converts the GDI+ image to the COM picture interface used by COM and VB6-style
            // hosts.
            stdole.IPictureDisp iPic = Microsoft.VisualBasic.Compatibility.VB6.Support.ImageToIPictureDisp(image);
            Logger.LogInfo("Return GetImageResourceAsIPictureDisp::iPic");
            return iPic;
        }

        public static string GetStringResource(string resourceName)
        {
            // Reads the whole resource as text; Close also closes the underlying resource stream.
            StreamReader reader = new StreamReader(CurrentAssembly.GetManifestResourceStream(resourceName));
            string retVal = reader.ReadToEnd();
            reader.Close();
            return retVal;
        }
        #endregion
    }
}
