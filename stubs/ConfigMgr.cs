/*
 * Stand-in for the maker's ConfigMgr helper library: connecting to the stand-in site (see
 * ManagementProvider.cs), counting a result's rows, and the log file that the program writes
 * every progress entry to (nothing is written while no log file is set).
 */
using System;
using System.IO;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;

namespace ConfigMgr
{
    public static class ConfigMgr
    {
        public const string SiteFile = "SMS_Package.xml";

        public static WqlConnectionManager Connect(string server)
        {
            if (string.IsNullOrEmpty(server))
            {
                throw new ArgumentException("No ConfigMgr server is set.");
            }
            if (!File.Exists(SiteFile))
            {
                throw new FileNotFoundException(string.Format("The site of server {0} has no {1} in the working directory.", server, SiteFile));
            }
            return new WqlConnectionManager(SiteFile);
        }

        public static int CountIResultObject(IResultObject result)
        {
            int count = 0;
            foreach (object row in result)
            {
                count++;
            }
            return count;
        }
    }

    [Serializable]
    public class Log
    {
        public string LogFile { get; set; }

        public void WriteLine(string line)
        {
            if (string.IsNullOrEmpty(LogFile))
            {
                return;
            }
            File.AppendAllText(LogFile, string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}{2}", DateTime.Now, line, Environment.NewLine));
        }
    }
}
