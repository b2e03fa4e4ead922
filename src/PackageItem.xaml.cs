/*
 * A list box item whose layout comes from its XAML, stacking two text blocks over a check box.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace PackageSourceChanger
{
    /// <summary>
    /// Interaction logic for PackageItem.xaml
    /// </summary>
    public partial class PackageItem : ListBoxItem
    {
        public PackageItem()
        {
            InitializeComponent();
        }
    }
}
