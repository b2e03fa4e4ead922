/*
 * Stand-in for the maker's licence agreement control: the agreement's text and one button that
 * accepts it. Only that button raises ButtonClickDemo.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace CoretechLibrary
{
    public class LicenseAgreement : UserControl
    {
        public event EventHandler ButtonClickDemo;

        public LicenseAgreement()
        {
            Button accept = new Button { Content = "I accept", Margin = new Thickness(4), HorizontalAlignment = HorizontalAlignment.Right };
            accept.Click += (sender, e) =>
            {
                if (ButtonClickDemo != null)
                {
                    ButtonClickDemo(this, EventArgs.Empty);
                }
            };
            TextBox agreement = new TextBox
            {
                Text = "License Agreement\n\nThis software is provided \"as is\", without warranty of any kind. The author is not liable for any damage arising from its use. You may use it only if you accept these terms.",
                IsReadOnly = true,
                TextWrapping = TextWrapping.Wrap,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                Margin = new Thickness(4)
            };
            DockPanel panel = new DockPanel();
            DockPanel.SetDock(accept, Dock.Bottom);
            panel.Children.Add(accept);
            panel.Children.Add(agreement);
            Content = panel;
        }
    }
}
