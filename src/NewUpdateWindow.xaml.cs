/*
 * A window that only loads its XAML layout, an empty named grid, and has no behavior of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace PackageSourceChanger
{
    /// <summary>
    /// Interaction logic for NewUpdateWindow.xaml
    /// </summary>
    public partial class NewUpdateWindow : Window
    {
        public NewUpdateWindow()
        {
            InitializeComponent();
        }

       
    }
}
