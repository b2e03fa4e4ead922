/*
 * Stand-in for the maker's update library: the update record, a checker that downloads it, and a
 * control that shows it.
 */
using System;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;

namespace CylebexLibrary
{
    public class Update
    {
        public string Version { get; set; }
        public string Url { get; set; }
        public DateTime Date { get; set; }
        public string Description { get; set; }
    }

    public class UpdateChecker
    {
        /// <summary>
        /// Downloads the Update at url, as XmlSerializer writes it, and returns true when its version is
        /// newer than currentVersion. A failed download or parse returns false: the caller runs this
        /// on a background thread.
        /// </summary>
        public bool GetUpdateAvailable(string currentVersion, string url, out Update update)
        {
            update = null;
            try
            {
                using (WebClient client = new WebClient())
                using (StringReader reader = new StringReader(client.DownloadString(url)))
                {
                    Update available = (Update)new XmlSerializer(typeof(Update)).Deserialize(reader);
                    if (new Version(available.Version) > new Version(currentVersion))
                    {
                        update = available;
                        return true;
                    }
                }
            }
            catch (Exception)
            {
            }
            return false;
        }
    }

    public class NewUpdateOverview : UserControl
    {
        private readonly TextBlock text = new TextBlock { Margin = new Thickness(8), TextWrapping = TextWrapping.Wrap };
        private string version;
        private string url;
        private DateTime date;
        private string description;

        public NewUpdateOverview()
        {
            Content = text;
        }

        public string Version { get { return version; } set { version = value; Show(); } }
        public string Url { get { return url; } set { url = value; Show(); } }
        public DateTime Date { get { return date; } set { date = value; Show(); } }
        public string Description { get { return description; } set { description = value; Show(); } }

        private void Show()
        {
            text.Text = string.Format("A new version is available.\n\nVersion: {0}\nDate: {1:d}\nDownload: {2}\n\n{3}", version, date, url, description);
        }
    }
}
