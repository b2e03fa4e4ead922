/*
 * Shows the shared settings for editing and saves them. The constructor binds the grid to the one
 * Config instance from GetConfig, so edits land on the object the rest of the program reads. The
 * save button writes that object to XML and then closes the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.ComponentModel;
using Microsoft.Win32;

namespace PackageSourceChanger
{
    /// <summary>
    /// Interaction logic for Configuration.xaml
    /// </summary>
    public partial class Configuration : Window
    {
        public Config config;

        public Configuration()
        {
            InitializeComponent();
           
            config = Config.GetConfig();

            MainGrid.DataContext = config;
        }



        private void buttonSelectLogLocation_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "Log Files (*.LOG)|*.log";

            // ShowDialog returns a nullable bool, and true means the user confirmed a file name.
            if ((bool)dlg.ShowDialog())
            {
                this.textBoxLogLocation.Text = dlg.FileName;
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Closing the window any other way leaves edits in memory only, and they are not
            // written to disk.
            config.WriteConfig();
            this.Close();

        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
    }
}
