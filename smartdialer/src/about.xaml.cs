/*
 * Fills the about page with the edition (trial or full) and the assembly version. It also wires
 * the page's links to the email, browser, store search, store review and trial pages.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;
using System.Reflection;

namespace smartdialer
{
    public partial class about : PhoneApplicationPage
    {
        public about()
        {
            InitializeComponent();
            // An unlicensed install shows the getfull link and the trial label; hasLicense also
            // counts a device whose ID is stored under "cil".
            if (!LicenseCheck.hasLicense())
            {
                getfull.Visibility = Visibility.Visible;
                lbedition.Text = "full (trial)";
            }
            else
            {
                lbedition.Text = "完全版";
            }
            string info = Assembly.GetExecutingAssembly().FullName;
            info = info.Substring(info.IndexOf("Version") + 8, 7);
            version.Text = "version " + info;
           
        }

        private void contact_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The subject ends with the version text shown on the page.
            new EmailComposeTask() { Subject="About 7dialer "+version.Text,To="mail@vendor.example"}.Show();
        }

        private void log_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            new WebBrowserTask() { URL = "http://vendor.example/handyscan/versions.aspx" }.Show();
        }

        private void lnkMore_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            new MarketplaceSearchTask { SearchTerms = "Example Software", ContentType=MarketplaceContentType.Applications }.Show();
        }

        private void lnkRate_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // With no properties set, the review task opens the review page of this app.
            MarketplaceReviewTask
                rev = new MarketplaceReviewTask();
            rev.Show();
        }

        private void share_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            new WebBrowserTask { URL=@"http://www.facebook.com/sharer.php?u=http%3A%2F%2Fvendor.example%2F7dialer"}.Show();
        }

        private void getfull_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // This is the same trial page the Ad page links to.
            NavigationService.Navigate(new Uri("/trial.xaml",UriKind.Relative));
        }
    }
}
