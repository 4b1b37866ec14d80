/*
 * Shows the ad fetched at launch. The image in App.AdBitmap fills the page, and tapping it or the
 * install button opens the store page for App.adUri. When no ad link arrived, the page steps
 * straight back.
 */
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace smartdialer
{
    public partial class Ad : PhoneApplicationPage
    {
        public Ad()
        {
            InitializeComponent();
            // AdBitmap stays null when the ad request failed or was skipped, which leaves the
            // image empty.
            adsrc.Source = App.AdBitmap;
            adsrc.MouseLeftButtonDown += (o, e) => doInstall();
            this.Loaded += new RoutedEventHandler(Ad_Loaded);
        }

        void Ad_Loaded(object sender, RoutedEventArgs e)
        {
            App.StartPageShown = true;
            // With no ad link there is nothing to install, so the page returns to the previous
            // page before the adin animation starts.
            if (App.adUri == null) {
                NavigationService.GoBack();
                return;
            }
            adin.Begin();
        }

        private void _continue_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.NavigationService.GoBack();
        }

        void doInstall() {
            new MarketplaceDetailTask { ContentIdentifier = App.adUri, ContentType = MarketplaceContentType.Applications }.Show();
        }

        private void install_Click(object sender, RoutedEventArgs e)
        {
            doInstall();
        }

        private void TextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            NavigationService.Navigate(new Uri("/trial.xaml", UriKind.Relative));
        }
    }
}
