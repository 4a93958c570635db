/*
 * Stores one encrypted string in a file under the user's roaming application-data folder and reads
 * it back. The path is rebuilt on every access from ApplicationName and FileName, as
 * AppData\DortaRio\<ApplicationName>\<FileName>. WriteData creates the folder and file when
 * needed, then replaces the contents with text encrypted through Security.Encryptor. ReadData
 * decrypts it and returns an empty string when the file is absent. Both use the static
 * OutlookHelper.CompareKey, so a read matches a write only while that key is the same.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace DortaRio.OfficeHelper
{
    public class ConfigurationFile
    {
        // default file name
        private string _ApplicationName = "General";
        private string _FileName = "config.dt";

        public ConfigurationFile(){}
    
        public bool Exists 
        {
            get 
            {
                return File.Exists(FilePath);
            }
        }

        public FileInfo GetFileInfo()
        {
            FileInfo fileData = new FileInfo(FilePath);
            return fileData;
        }

        public ConfigurationFile(string applicationName, string fileName)
        {
            ApplicationName = applicationName;
            FileName = fileName;
        }

        #region properties
        /// <summary>
        /// this is the name of the application folder holding your encrypted data
        /// default is "General"
        /// </summary>
        public string ApplicationName
        {
            get{return  _ApplicationName;}
            set{_ApplicationName = value;}
        }
        
        /// <summary>
        /// this is the name of file you want to find your encrypted data stored
        /// default is "config.dt"
        /// </summary>
        public string FileName
        {
            get{return  _FileName;}
            set{_FileName = value;}
        }

        /// <summary>
        /// concatenation of directory and filename
        /// </summary>
        public string FilePath
        {
            // No separator is added here, because ConfigDirectory always ends in a backslash; with
            // the defaults this gives "...\DortaRio\General\config.dt".
            get{return ConfigDirectory + FileName;}
        }

        /// <summary>
        /// get data directory
        /// </summary>
        public string ConfigDirectory
        {
            get
            {
                string tempData = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);

                // The check keeps the separator from being doubled when the folder path already
                // ends in one.
                if (!tempData.EndsWith("\\")){tempData += "\\";}
                tempData += "DortaRio\\";
                tempData += ApplicationName + "\\";

                return tempData;
            }
        }
        #endregion

        public override string ToString()
        {
            // Gives the same string as FilePath; WriteData and ReadData use ToString as the file
            // path, so changing it moves where data is stored.
            return String.Format("{0}{1}", ConfigDirectory, FileName);
        }
        
        #region methods
        public void WriteData(string dataToStore)
        {
            if(!Directory.Exists(ConfigDirectory)){Directory.CreateDirectory(ConfigDirectory);}
            if(!File.Exists(ToString()))
            {
                // The file is created empty and its handle closed at once, so the StreamWriter
                // below can open it.
                File.CreateText(ToString()).Close();
            }
            // StreamWriter(path) overwrites rather than appends, so the file only ever holds the
            // latest encrypted value.
            using(StreamWriter writer = new StreamWriter(ToString()))
            {
                string encryptedData = Security.Encryptor.Encrypt(OutlookHelper.CompareKey, OutlookHelper.CompareKey, dataToStore);
                writer.Write(encryptedData);
            }
        }

        public string ReadData()
        {
            string returnValue = string.Empty;

            if(File.Exists(ToString()))
            {
                using(StreamReader reader = new StreamReader(ToString()))
                {
                    string storedData = reader.ReadToEnd();
                    // The whole file is handed to Decrypt with the same key arguments that
                    // WriteData passes to Encrypt.
                    returnValue = Security.Encryptor.Decrypt(OutlookHelper.CompareKey, OutlookHelper.CompareKey, storedData);
                }
            }

            return returnValue;
        }
        #endregion
    }
}
