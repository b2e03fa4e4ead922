/*
 * Keeps the program's settings in one shared object that is loaded from and saved to
 * Configuration.xml in the current working directory. GetConfig creates the instance on its first
 * call, and ReadConfig replaces it with the deserialized copy. WriteConfig serializes whichever
 * object it is called on. The connection is marked XmlIgnore, so it is never written.
 */
using System;
using System.Windows;
using System.Xml.Serialization;
using System.IO;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using ConfigMgr;

namespace PackageSourceChanger
{
    [Serializable]
    public class Config
    {

       
        public bool checkUpdate { get; set; }
        public bool LicenseAccepted { get; set; }
        public string sConfigMgrServer { get; set; }

        public string DefaultFindString { get; set; }
        public string DefaultReplaceString { get; set; }

        [XmlIgnore]
        public WqlConnectionManager connection
        {
            get
            {
                return _connection;
            }
            set 
            {
                _connection = value;
            }
        }

        [XmlIgnore]
        private WqlConnectionManager _connection;

        public ConfigMgr.Log log { get; set; }


        private static Config _instance;

        protected Config() { log = new ConfigMgr.Log(); }

        public static Config GetConfig()
        {
            if (_instance == null)
            {
                _instance = new Config();

                // ReadConfig overwrites _instance, so the blank object made above is discarded
                // when the read succeeds. If the file is missing, _instance stays the blank
                // object, which later calls return without reading.
                try
                {
                    _instance.ReadConfig();
                }
                catch (FileNotFoundException)
                {
                }
            }

            return _instance;
        }

        public void InitializeConfig()
        {
            
        }


        public void WriteConfig()
        {
            XmlSerializer Serializer = new XmlSerializer(typeof(Config));

            FileStream FileStreamObject = new FileStream("Configuration.xml", FileMode.Create, FileAccess.Write);
            Serializer.Serialize(FileStreamObject, this);
            FileStreamObject.Close();
        }

        public void ReadConfig()
        {
            XmlSerializer DeSerializer = new XmlSerializer(typeof(Config));

            FileStream FileStreamObject = new FileStream("Configuration.xml", FileMode.Open, FileAccess.Read);
            try
            {
                _instance = DeSerializer.Deserialize(FileStreamObject) as Config;
            }
            finally
            {
                FileStreamObject.Close();
            }
        }
        
       
    }
}
