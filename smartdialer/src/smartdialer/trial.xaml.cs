/*
 * Purchase page for the trial version. The constructor shows the alternate-payment controls only
 * when App.PPenabled is true, and sale prices only when App.SalePrice is non-empty. Both store
 * buttons hand off to LicenseCheck.buyMarketplace, while the alternate path loads a payment page
 * into an embedded browser with an editable address box. After each page load,
 * browser_LoadCompleted looks for an order marker in the HTML; when it finds one, it registers a
 * licence with the web service and, on a true result, stores the device ID under "cil" in
 * settings. The subscribe button sends an email address to the same service.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using smartdialer.locals;
using System.ServiceModel;

namespace smartdialer
{
    public partial class trial : PhoneApplicationPage
    {
        public trial()
        {
            InitializeComponent();
           
            if (App.PPenabled == true)
            {
                imgPP.Visibility = Visibility.Visible;
                lbPP.Visibility = Visibility.Visible;
                btnPaypal.Visibility = Visibility.Visible;
            }

            if (App.SalePrice != "")
            {
                newPrice.Text = App.SalePrice;
                newpriceline.Visibility = Visibility.Visible;
                if (App.PPenabled == true)
                {
                    // The second price swaps a ".99" ending for ".90", e.g. "4.99" becomes "4.90";
                    // a price without ".99" is shown unchanged.
                    newPrice2.Text = App.SalePrice.Replace(".99", ".90");
                    newpriceline2.Visibility = Visibility.Visible;
                }
            }
        }

        private void btnMkt_Click(object sender, RoutedEventArgs e)
        {
            LicenseCheck.buyMarketplace();
        }

        private void btnPaypal_Click(object sender, RoutedEventArgs e)
        {
            // The panel, progress bar and status label appear while the page loads;
            // browser_Navigated hides the status label once navigation finishes.
            url.Text = "https://www.paypal.com/cgi-bin/webscr?cmd=_s-xclick&hosted_button_id=YOUR_PAYPAL_BUTTON_ID";
            browser.Navigate(new Uri(url.Text));
            pnPaypal.Visibility = Visibility.Visible;
            bar.Visibility = Visibility.Visible;
            lbstatus.Visibility = Visibility.Visible;
        }

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.GoBack();
        }

        private void TextBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Enter)
            {
                if (!url.Text.StartsWith("http"))
                    url.Text = "http://" + url.Text;
                try
                {
                    browser.Navigate(new Uri(url.Text));
                }
                catch { }
            }
        }

        private void url_GotFocus(object sender, RoutedEventArgs e)
        {
            url.SelectAll();
            // While the user edits, the lock icon is hidden and the left padding drops from 24 to
            // 2, so the text no longer leaves room for the icon.
            ssl.Visibility = Visibility.Collapsed;
            url.Padding = new Thickness(2, 2, 2, 2);
        }

        private void browser_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            
            url.Text = e.Uri.AbsoluteUri.ToString();
            // The test looks for "https" anywhere in the URI text; when it is found, the left
            // padding of 24 leaves room for the ssl icon.
            if (e.Uri.ToString().Contains("https"))
            {
                ssl.Visibility = Visibility.Visible;
                url.Padding = new Thickness(24, 2, 2, 2);
            }
            else
            {
                ssl.Visibility = Visibility.Collapsed;
                url.Padding = new Thickness(2, 2, 2, 2);
            }
            
            // The progress bar stays visible only while the address contains "paypal".
            if (url.Text.Contains("paypal"))
                bar.Visibility = Visibility.Visible;
            else
                bar.Visibility = Visibility.Collapsed;

            lbstatus.Visibility = Visibility.Collapsed;

        }

        private void browser_LoadCompleted(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            // The page HTML is searched for the order marker; IndexOf must be greater than 0, so a
            // marker at the very start of the text would not count.
            var s = browser.SaveToString();
            
            if (s.IndexOf("class=orderInfo") > 0)
            {
                string devid = App.GetDeviceUniqueID();
                // The value sent to the service is App.Encrypt applied to the device ID wrapped in
                // a fixed prefix and suffix; it is passed with the device ID and the constant 5.
                string cil = App.Encrypt("LICENSE_SALT_PREFIX" + devid + "LICENSE_SALT_SUFFIX");
                sda.adServiceSoapClient sda = new sda.adServiceSoapClient();
                ((IContextChannel)sda.InnerChannel).OperationTimeout = new TimeSpan(0, 0, 20);
                sda.cilgerAsync(devid, 5, cil);
                sda.cilgerCompleted += new EventHandler<smartdialer.sda.cilgerCompletedEventArgs>((object sndr, smartdialer.sda.cilgerCompletedEventArgs evt) =>
                {
                    // Only a true result records the licence and shows the success panel; any
                    // other result leaves the page as it is.
                    if (evt.Result == true)
                    {
                        App.settings.setSetting("cil", devid);
                        pnSuccess.Visibility = Visibility.Visible;
                        // The resource text stores line breaks as a backslash followed by n, and
                        // these are turned into real newlines here.
                        txtresult.Text = AppResources.thanks + "\n\n"+AppResources.order.Replace("\\n","\n");
                    }
                });
            }

        }

        private void btnfullver_Click(object sender, RoutedEventArgs e)
        {
            LicenseCheck.buyMarketplace();
        }

        private void btnsubscribe_Click(object sender, RoutedEventArgs e)
        {
            // The only check on the address is that it contains "@".
            if (mail.Text.Contains("@"))
            {
                // The button stays disabled to block repeat sends; it is enabled again only on a
                // service error or an exception, and remains disabled after a successful send.
                btnsubscribe.IsEnabled = false;
                sda.adServiceSoapClient sda = new sda.adServiceSoapClient();
                sda.InnerChannel.OperationTimeout = new TimeSpan(0, 0, 20);
                sda.subscribeAsync(App.GetDeviceUniqueID(), 5, mail.Text);
                sda.subscribeCompleted += new EventHandler<System.ComponentModel.AsyncCompletedEventArgs>((object sndr, System.ComponentModel.AsyncCompletedEventArgs evt) =>
                {
                    try
                    {
                        if (evt.Error != null) { btnsubscribe.IsEnabled = true; return; }
                        MessageBox.Show("", AppResources.thanks, MessageBoxButton.OK);
                    }
                    catch { btnsubscribe.IsEnabled = true; }
                });
            }
        }

    }

}
