/*
 * Page with two tappable text elements: one returns to the previous page and the other navigates
 * to the trial page at "/trial.xaml", both through the page's NavigationService.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.ServiceModel;

namespace smartdialer
{
    public partial class callAds : PhoneApplicationPage
    {
        public callAds()
        {
            InitializeComponent();
        }
        private void TextBlock_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            NavigationService.GoBack();
        }

        private void textBlock_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            NavigationService.Navigate(new Uri("/trial.xaml", UriKind.Relative));
        }
    }
}
