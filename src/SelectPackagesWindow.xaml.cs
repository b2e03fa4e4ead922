/*
 * Lets the user tick packages in a list and then confirm or cancel. The Packages dependency
 * property holds the collection, and the list box's data context is this window, so its bindings
 * resolve against that property. Select all and select none set IsSelected on each package. The
 * caller reads DialogResult to learn which button closed the dialog.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Collections.ObjectModel;

namespace PackageSourceChanger
{
    /// <summary>
    /// Interaction logic for SelectPackagesWindow.xaml
    /// </summary>
    public partial class SelectPackagesWindow : Window
    {
        #region dependency properties

        public static readonly DependencyProperty PackagesProperty =
DependencyProperty.Register("Packages", typeof(ObservableCollection<Package>), typeof(SelectPackagesWindow), new UIPropertyMetadata(null));
        public ObservableCollection<Package> Packages
        {
            get { return (ObservableCollection<Package>)GetValue(PackagesProperty); }
            set { SetValue(PackagesProperty, value); }
        }

        #endregion 

        public SelectPackagesWindow()
        {
            InitializeComponent();
            ListBoxPackages.DataContext = this;
        }

        public SelectPackagesWindow(ObservableCollection<Package> _packages)
        {
            InitializeComponent();
            ListBoxPackages.DataContext = this;
            // The collection's Package objects are the caller's own, so ticks made here stay on
            // them even when Cancel is pressed.
            Packages = _packages;
        }

        private void ButtonSave_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void ButtonSelectNone_Click(object sender, RoutedEventArgs e)
        {
            // Packages is null after the parameterless constructor unless it is set, and this loop
            // would then throw.
            foreach (Package pkg in Packages)
            {
                pkg.IsSelected = false;
            }
        }

        private void ButtonSelectAll_Click(object sender, RoutedEventArgs e)
        {
            foreach (Package pkg in Packages)
            {
                pkg.IsSelected = true;
            }
        }
    }
}
