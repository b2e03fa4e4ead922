/*
 * Wraps a license agreement control in a dialog that closes with a true result when the control
 * raises its ButtonClickDemo event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace PackageSourceChanger
{
    /// <summary>
    /// Interaction logic for LicenseAgreementWindow.xaml
    /// </summary>
    public partial class LicenseAgreementWindow : Window
    {
        public LicenseAgreementWindow()
        {
            InitializeComponent();

            //add license window
            CoretechLibrary.LicenseAgreement licenseWindow = new CoretechLibrary.LicenseAgreement();
            licenseWindow.ButtonClickDemo += license_ButtonClickDemo;
            this.MainGrid.Children.Add(licenseWindow);
        }

        private void license_ButtonClickDemo(object sender, EventArgs e)
        {
            // Setting DialogResult throws unless the window was opened with ShowDialog, so callers
            // must show it modally.
            this.DialogResult = true;
            this.Close();
        }
    }
}
