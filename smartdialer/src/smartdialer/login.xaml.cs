/*
 * Syncs the phone's contact list from the Windows Live contacts web pages by driving an embedded
 * browser and scraping the HTML it loads. On load, or when the sync button is pressed, the page
 * opens the contacts site; wb_Navigated classifies each URL into an _action state, and
 * wb_LoadCompleted uses that state to parse the page into App.CONTACTS. It then follows the paging
 * links one by one until the last page is read, saves the contacts and goes back. Screen-idle
 * detection is disabled for the whole time the page is open and turned back on by each exit path.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using System.Net.NetworkInformation;
using Microsoft.Phone.Shell;

namespace smartdialer
{
    public partial class login : PhoneApplicationPage
    {
        /// <summary>
        /// Page state chosen by wb_Navigated from the URL; wb_LoadCompleted and wb_Navigating then
        /// act on it.
        /// </summary>
        private enum _action
        {
            loading,
            login,
            list,
            detail,
            settings
        }
        public login()
        {
            PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            InitializeComponent();
            Loaded += new RoutedEventHandler(login_Loaded);
        }
        private _action action;
        /// <summary>
        /// Next page number to request. It starts at 2 because the first list load is page 1.
        /// </summary>
        private int pageCounter = 2;
        /// <summary>
        /// Highest page number, read from the first list page's "last page" link. Zero means no
        /// list page has been parsed yet, which is also the signal to clear the old contacts.
        /// </summary>
        private int lastPage = 0;
        private string sessionUrl = "";
        /// <summary>
        /// Contacts are fetched at once only if some already exist and a network is up. Otherwise
        /// the settings panel is shown so the user can start a sync with btnsync.
        /// </summary>
        private void login_Loaded(object sender, RoutedEventArgs e)
        {
            if (App.CONTACTS.Count > 0)
            {
                if (NetworkInterface.GetIsNetworkAvailable())
                {
                    showWait(true);
                    Browser.Navigate(new Uri("http://profile.live.com/contacts"));
                    return;
                }
                pnSettings.Visibility = Visibility.Visible;
            }
            else
            {
                pnSettings.Visibility = Visibility.Visible;
            }
        }
        private void wb_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            string localurl = e.Uri.AbsoluteUri.ToString();
            if (localurl.Contains("login.live.com/login.srf"))
            {
                action = _action.login;
            }
            else if (localurl.Contains(".profile.live.com"))
            {
                if (sessionUrl == "")
                {
                    sessionUrl = localurl;
                    sessionUrl = sessionUrl.Substring(0, sessionUrl.IndexOf("/contacts") + 9);
                }
                action = _action.list;
                Browser.Visibility = Visibility.Collapsed;
            }
            else if (localurl.Contains("ViewNote.action"))
            {
                action = _action.detail;
                Browser.Visibility = Visibility.Collapsed;
            }
            else if (localurl.Contains("Settings.action"))
            {
                action = _action.settings;
                Browser.Visibility = Visibility.Visible;
                showWait(false);
            }
        }
        /// <summary>
        /// Only the login and list states do work here. The list case appends the contacts of the
        /// page to App.CONTACTS, then either loads the next page or finishes the sync.
        /// </summary>
        private void wb_LoadCompleted(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            string source = Browser.SaveToString();
            switch (action)
            {
                case _action.login:
                    showWait(false);
                    break;
                case _action.list:
                    int index, index_end;
                    byte uniqueId=0x01;
                    // This marker shows that the page holds a contact list. If it is missing, the
                    // wait screen is dropped and nothing is changed.
                    index = source.IndexOf("c_ic c_ic_h_m");
                    if (index == -1)
                    {
                        showWait(false);
                        break;
                    }
                    else
                    {
                        if (lastPage == 0)
                        {
                            App.CONTACTS.Clear();
                        }
                    }
                    _contact contact = null;
                    // Contacts are walked by element id "ic" plus uniqueId in lowercase hex (ic1 …
                    // ic9, ica, …). Each search starts from the current index.
                    while ((index = source.IndexOf("id=ic" + uniqueId.ToString("X").ToLower(), index)) > -1)
                    {
                        contact = new _contact();
                        index = source.IndexOf("IMG class=c_ic_tile", index);
                        {
                            index = source.IndexOf("src=", index) + "src=\"".Length;
                            index_end = source.IndexOf("\"", index);
                            contact._picurl = source.Substring(index, index_end - index);
                        }
                        index = source.IndexOf("c_lnw", index_end) + "c_lnw\">".Length;
                        index_end = source.IndexOf("<", index);
                        contact.name = source.Substring(index, index_end - index);
                        // The name is split at the first space only, so "Ana Maria Lopez" gives
                        // name "Ana" and last "Maria Lopez".
                        index_end = contact.name.IndexOf(" ");
                        if (index_end > -1)
                        {
                            contact.last = contact.name.Substring(index_end + 1);
                            contact.name = contact.name.Substring(0, index_end);
                        }
                        else
                        {
                            contact.last = "";
                        }
                        bool hasNumber = false;
                        // The call and email links use the decimal index uniqueId-1, so contact
                        // ic1 pairs with CallAction_0 and Email_0.
                        index = source.IndexOf("CallAction_" + (uniqueId - 1).ToString() + " t", index);
                        if (index > -1)
                        {
                            index = source.IndexOf("tel:", index) + "tel:".Length;
                            index_end = source.IndexOf("\"", index);
                            // Percent codes are decoded by hand for a few characters only, so
                            // "%2b1%20555" becomes "+1 555".
                            contact.num = source.Substring(index, index_end - index).Replace("%2b", "+").Replace("%28", "(").Replace("%29", ")").Replace("%20", " ").Replace("%2a", "*");
                            hasNumber = true;
                        }
                        else
                        {
                            // When no call link is found, index resets to 0 so the email search
                            // runs over the whole page rather than from -1.
                            index = 0;
                        }
                        index = source.IndexOf("Email_" + (uniqueId - 1).ToString() + " t", index);
                        if (index > -1)
                        {
                            index = source.IndexOf("mailto:", index) + "mailto:".Length;
                            index_end = source.IndexOf("\"", index);
                            contact.email = source.Substring(index, index_end - index);
                        }
                        else
                        {
                            contact.email = "";
                            index = 0;
                        }
                        // Contacts without a phone number are skipped, and their pictures are not
                        // stored.
                        if (hasNumber) { App.CONTACTS.Add(contact); contact.storeImage(); }
                        uniqueId++;
                    }
                    if (lastPage == 0)
                    {
                        index = source.LastIndexOf("<A class=\"c_pl c_p_last");
                        if (index > -1)
                        {
                            index = source.IndexOf("href=", index) + "href=\"".Length;
                            // The page number is the text after the first '=' in the href and
                            // before the closing quote.
                            index = source.IndexOf("=", index) + 1;
                            index_end = source.IndexOf("\"", index);
                            lastPage = Convert.ToInt32(source.Substring(index, index_end - index));
                        }
                    }
                    // If lastPage is 3, pages 2 and 3 are loaded next, and the save happens after
                    // page 3. If no last-page link exists, lastPage stays 0 and the sync ends
                    // after the first page.
                    if (pageCounter <= lastPage)
                    {
                        Browser.Navigate(new Uri(sessionUrl + "?page=" + pageCounter.ToString()));
                        pageCounter++;
                    }
                    else
                    {
                        App.CONTACTS.Save();
                        PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Enabled;
                        NavigationService.GoBack();
                    }
                    break;
                default:
                    break;
            }
        }
        private void showWait(bool wait)
        {
            Browser.Visibility = wait ? Visibility.Collapsed : Visibility.Visible;
            pnLoading.Visibility = wait ? Visibility.Visible : Visibility.Collapsed;
            loading.IsIndeterminate = wait;
        }
        private void wb_Navigating(object sender, NavigatingEventArgs e)
        {
            // The detail state is left out, so loading a detail page shows no wait screen.
            if (action == _action.login || action == _action.settings || action == _action.list)
            {
                showWait(true);
            }
        }

        private void btnsync_Click(object sender, RoutedEventArgs e)
        {
            if (NetworkInterface.GetIsNetworkAvailable())  //是否有可用的网络
            {
                showWait(true);
                Browser.Navigate(new Uri("http://profile.live.com/contacts"));
                pnSettings.Visibility = Visibility.Collapsed;
            }
            else
            {
                MessageBox.Show("当前没有已连接的因特网, 请检查你的连接." + "                                                         ");
            }
        }

        /// <summary>
        /// This exit and the back key both set StartPageShown and re-enable idle detection, since
        /// the constructor disabled it.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            App.StartPageShown = true;
            PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Enabled;
            NavigationService.GoBack();
        }

        private void PhoneApplicationPage_BackKeyPress(object sender, System.ComponentModel.CancelEventArgs e)
        {
            App.StartPageShown = true;
            PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Enabled;
        }
    }
}
