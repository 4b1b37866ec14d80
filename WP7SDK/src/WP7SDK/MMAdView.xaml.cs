/*
 * A user control shows one ad inside an embedded WebBrowser and reloads it on a timer. On Loaded
 * it loads a blank HTML shell whose script function puts markup into a single div, then asks for
 * an ad. Once the shell has finished loading, each request builds a query string from device
 * details and the public targeting properties, fetches it with an async GET, and passes the body
 * back to the UI thread. The body is injected into that div. Taps and script notifications from
 * the ad set clickBehavior, and the browser's Navigating handler reads it to open an overlay, the
 * media player, the Marketplace or the phone browser.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Microsoft.Devices;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Info;
using Microsoft.Phone.Tasks;
using System.Windows.Navigation;
using System.Diagnostics;
using System.IO;
using Microsoft.Phone.Shell;

namespace wellaLin
{
    public partial class MMAdView : UserControl
    {
        
        /// <summary>
        /// Sent as the acid query parameter when non-null; set through the Acid property.
        /// </summary>
        private string mmacid;
        /// <summary>
        /// These hold the most recent request and its response objects; getAdCallback overwrites
        /// them on every fetch and closes the response in its finally block.
        /// </summary>
        private HttpWebRequest request;
        private WebResponse response;
        private Stream streamResult;
        private StreamReader reader;
        private string auid;
        private string env;
        private string firmwareVersion;
        private string hardwareVersion;
        /// <summary>
        /// Set in the constructor; NavigatedTo reads it together with the page's saved state to
        /// decide whether to log a restore.
        /// </summary>
        private bool newAdInstance;

        /// <summary>
        /// formAdCallUrl sends the enum member's name as adtype, e.g. "MMBannerAdTop", which is
        /// also the default because it is the first member.
        /// </summary>
        public enum MMAdType
        {
            MMBannerAdTop,
            MMBannerAdBottom,
            MMBannerAdRectangle,
            MMFullScreenAdLaunch,
            MMFullScreenAdTransition
        }

        #region Events
        
        /// <summary>
        /// Every raise helper below passes null EventArgs, so handlers must not read e.
        /// </summary>
        public event EventHandler<EventArgs> MMAdViewReady;
        public event EventHandler<EventArgs> MMAdSuccess;
        public event EventHandler<EventArgs> MMAdFailure;
        public event EventHandler<EventArgs> MMOverlayOpened;
        public event EventHandler<EventArgs> MMOverlayClosed;
        public event EventHandler<EventArgs> MMBrowserOpened;
        public event EventHandler<EventArgs> MMMarketplaceOpened;
        public event EventHandler<EventArgs> MMVideoPlayerOpened;
        
        #endregion

        /// <summary>
        /// Its Tick handler is attached in SetRefreshTimer, and each tick calls getAd.
        /// </summary>
        DispatcherTimer timerReloadAd = new DispatcherTimer();
        /// <summary>
        /// refreshTimerEnabled records whether SetRefreshTimer accepted the interval;
        /// refreshTimerOn tracks whether the timer is running, and AdministerRefreshTimer flips it.
        /// </summary>
        private bool refreshTimerEnabled = false;
        private bool refreshTimerOn = false;
        /// <summary>
        /// Default value for the sdkapid query parameter; the Apid property can replace it before
        /// the first request.
        /// </summary>
        private string apid = "28911";
        /// <summary>
        /// Read through RefreshTimer only in AppLoaded, so it must be set before the control loads
        /// to take effect.
        /// </summary>
        private int _refreshTimer = 60;
        private bool debugMode = true;
        private MMAdType _adType;
        private string userAgent = null;
        private string _adHeight;
        private string _adWidth;
        private string _age;
        private string _zip;
        private string _income;
        private string _gender;
        private string _keywords;
        private string _latitude;
        private string _longitude;
        private string _marital;
        private string _ethnicity;
        private string _orientation;
        private string _politics;
        private string _children;
        private string _education;
        /// <summary>
        /// These values are only compared by equality against clickBehavior, so they need to stay
        /// distinct.
        /// </summary>
        private static int EXTERNAL_BROWSER = 0;
        private static int SHOULD_OVERLAY = 1;
        private static int CLICK_TO_MARKETPLACE = 4;
        private static int CLICK_TO_MOVIE = 5;
        /// <summary>
        /// DisplayAd and the script notifications write this field, and MMAdViewBrowser_Navigating
        /// reads it to pick how a tap on the ad is handled.
        /// </summary>
        private int clickBehavior = SHOULD_OVERLAY;

        /// <summary>
        /// Saved into page state by NavigatedFrom.
        /// </summary>
        private string currentAdHtml = null;
        /// <summary>
        /// Set only by the first LoadCompleted of the ad browser. Until then getAd cannot call the
        /// shell's script, so it sets deferredAdCall instead.
        /// </summary>
        private bool webBrowserReady = false;
        /// <summary>
        /// Remembers that getAd was called too early, so that the first LoadCompleted can make that
        /// request.
        /// </summary>
        private bool deferredAdCall = false;
        private string _mxsdk = null;

        internal readonly bool OverlayOpen = true; //for the opening animation


        /// <summary>
        /// Device info is read here rather than on Loaded so the user agent and ids exist before
        /// the first request is built.
        /// </summary>
        public MMAdView()
        {
            Debug.WriteLine("MMAdView Initialized");
            InitializeComponent();
          
            newAdInstance = true;

            // The handlers are added in the constructor and removed in PageUnloaded, so later
            // Loaded events on the same instance do not reload the shell.
            this.Loaded += new RoutedEventHandler(AppLoaded);
            this.Unloaded += new RoutedEventHandler(PageUnloaded);

            GetDeviceInfo();
        }

        /// <summary>
        /// Loads the HTML shell and then starts the refresh logic. The ad request that
        /// SetRefreshTimer starts is usually deferred, because the shell has not finished loading
        /// yet.
        /// </summary>
        private void AppLoaded(object sender, RoutedEventArgs e)
        {
            Debug.WriteLine("Page Loaded");
            Debug.WriteLine("MMAdView Actual Height: " + this.ActualHeight);
            Debug.WriteLine("MMAdView Actual Width: " + this.ActualWidth);

            // The shell defines __SetMMAdDivContent__, which DisplayAd calls through InvokeScript,
            // and the __MMAdDiv__ element it writes into; renaming either breaks ad display.
            String initialHtmlString = "<!DOCTYPE html PUBLIC \"-//WAPFORUM//DTD XHTML Mobile 1.0//EN\" \"http://www.wapforum.org/DTD/xhtml-mobile10.dtd\"><html xmlns=\"http://www.w3.org/1999/xhtml\"><head><meta name=\"viewport\" content=\"width=480\" /><style type=\"text/css\">body{ margin:0; padding:0; } img{ border:none; display:block; margin:0px auto; } </style><script type='text/javascript'>function __SetMMAdDivContent__(contentStr){ var elem = document.getElementById('__MMAdDiv__'); elem.innerHTML = contentStr; }</script></head><body><div id='__MMAdDiv__' style='display:inline;'></div></body></html>";
         
            MMAdViewBrowser.NavigateToString(initialHtmlString);
            // Starts refresh using the property value, so a RefreshTimer set after Loaded is never
            // applied.
            SetRefreshTimer(RefreshTimer);
        }

        /// <summary>
        /// Detaches the lifecycle handlers after the first unload.
        /// </summary>
        private void PageUnloaded(object sender, RoutedEventArgs e)
        {
            
            this.Loaded -= new RoutedEventHandler(AppLoaded);
            this.Unloaded -= new RoutedEventHandler(PageUnloaded);
        }

        private void Navigating(object sender, NavigatingCancelEventArgs e)
        {
        }
        #region Handling Page State Change

        /// <summary>
        /// Called by the hosting page when it is left. It saves the current markup and toggles the
        /// refresh timer, which stops it if it was running.
        /// </summary>
        internal void NavigatedFrom(PhoneApplicationPage page)
        {
            Debug.WriteLine("Saving State");
            page.State["Millennial"] = true;
            page.State["MillennialHTML"] = currentAdHtml;
            AdministerRefreshTimer();
        }

        /// <summary>
        /// Called by the hosting page on arrival. Only logging depends on the saved state; the call
        /// to AdministerRefreshTimer toggles the timer back on after NavigatedFrom stopped it.
        /// </summary>
        internal void NavigatedTo(PhoneApplicationPage page)
        {
            if (newAdInstance && page.State.ContainsKey("Millennial"))
            {
                Debug.WriteLine("Restoring state");
            }
            else
            {
                Debug.WriteLine("No state to restore");
            }
            AdministerRefreshTimer();
        }
        #endregion

        #region Refresh Timer
        /// <summary>
        /// Picks the refresh mode from the interval in seconds. For example, 60 enables a 60-second
        /// timer and fetches once; 10 fetches once with no timer; -1 does nothing, so no ad is
        /// requested.
        /// </summary>
        private void SetRefreshTimer(int timerInterval)
        {
            Debug.WriteLine("Refresh Timer Interval: " + timerInterval);
            if (timerInterval >= 15)
            {
                Debug.WriteLine("Contoso Ads: Refresh Timer Enabled");
                refreshTimerEnabled = true;
                // The Tick handler is added each time this branch runs.
                timerReloadAd.Tick += new EventHandler(refreshAd);
                // The interval is taken from RefreshTimer, not from the parameter; AppLoaded
                // passes the same value for both.
                timerReloadAd.Interval = new TimeSpan(0, 0, 0, RefreshTimer, 0);
                // With refreshTimerOn still false, this first call starts the timer.
                AdministerRefreshTimer();
                this.getAd();
            }
            else if (timerInterval < 15 && timerInterval >= 0)
            {
                Debug.WriteLine("Contoso Ads: Refresh Timer Not Enabled");
                refreshTimerEnabled = false;
                this.getAd();
            }
            else if (timerInterval < 0)
            {
                Debug.WriteLine("Contoso Ads: Refresh Timer Not Enabled");
            }
        }

        /// <summary>
        /// Each call flips a running timer to stopped or a stopped timer to running, but only when
        /// refresh is enabled. Callers therefore come in pairs: overlay open/close and navigate
        /// from/to.
        /// </summary>
        protected void AdministerRefreshTimer()
        {
            if (refreshTimerEnabled == true)
            {
                if (refreshTimerOn == false)
                {
                    Debug.WriteLine("Contoso Ads: Refresh Timer turned on");
                    timerReloadAd.Start();
                    refreshTimerOn = true;
                }
                else
                {
                    if (timerReloadAd != null)
                    {
                        Debug.WriteLine("Contoso Ads: Refresh Timer turned off");
                        timerReloadAd.Stop();
                        refreshTimerOn = false;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Reads device properties in a fixed order inside one try block. If a read throws, for
        /// example ToString on a missing value, the remaining fields stay null, and formAdCallUrl
        /// then leaves those parameters out.
        /// </summary>
        private void GetDeviceInfo()
        {
            try
            {

                // The device id bytes are sent as Base64, and formAdCallUrl escapes that string
                // because Base64 can contain '+' and '/'.
                byte[] isu = (byte[])Microsoft.Phone.Info.DeviceExtendedProperties.GetValue("DeviceUniqueId");
                auid = Convert.ToBase64String(isu);
                string manufacturer = Microsoft.Phone.Info.DeviceExtendedProperties.GetValue("DeviceManufacturer").ToString();
                firmwareVersion = Microsoft.Phone.Info.DeviceExtendedProperties.GetValue("DeviceFirmwareVersion").ToString();
                hardwareVersion = Microsoft.Phone.Info.DeviceExtendedProperties.GetValue("DeviceHardwareVersion").ToString();
                string model = Microsoft.Devices.Environment.DeviceType.ToString();
                string name = Microsoft.Phone.Info.DeviceExtendedProperties.GetValue("DeviceName").ToString();
                env = System.Environment.OSVersion.ToString();

                Debug.WriteLine("Name: " + name);
                Debug.WriteLine("AUID: " + auid);
                Debug.WriteLine("manufacturer: " + manufacturer);
                Debug.WriteLine("firmwareVersion: " + firmwareVersion);
                Debug.WriteLine("hardwareVersion: " + hardwareVersion);
                Debug.WriteLine("Model: " + model);
                Debug.WriteLine("Environment: " + env);

                // Built only when every earlier read succeeded; a script notification starting
                // with getUAString can later replace it.
                userAgent = "Mozilla/4.0 (compatible;" + env + " IEMobile/7.0; " + manufacturer + "; " + name + ")WindowsPhone7SDK";

            }
            catch (Exception e1)
            {
                // Failures are only logged, so the constructor never throws because of device
                // queries.
                Debug.WriteLine(e1.Message);
            }
        }

        /// <summary>
        /// Public entry point for a manual fetch; the browser-ready gating in getAd applies to it
        /// as well.
        /// </summary>
        public void CallForAd()
        {
            this.getAd();
        }

        /// <summary>
        /// Timer tick handler; each tick requests a new ad.
        /// </summary>
        private void refreshAd(object sender, EventArgs e)
        {
            getAd();
        }

        /// <summary>
        /// Starts an asynchronous ad request when the shell page is ready, otherwise marks the call
        /// as deferred. No result comes back from here; getAdCallback receives it on a background
        /// thread.
        /// </summary>
        private void getAd()
        {
            if (webBrowserReady == true)
            {
                Debug.WriteLine("*********************** Contoso Ads: Calling For Contoso Ads Ad *****************************");

                try
                {

                    // Reads the current targeting properties, so changes to them take effect on
                    // the next fetch.
                    UriBuilder builder = new UriBuilder(formAdCallUrl(apid, mmacid));
                    request = (HttpWebRequest)WebRequest.Create(builder.Uri);
                    request.AllowAutoRedirect = true;
                    Debug.WriteLine("Contoso Ads: Request URL: " + builder.Uri);
                    request.Method = "GET";
                    // The request object is passed as the async state, and getAdCallback uses it
                    // to end the call.
                    request.BeginGetResponse(new AsyncCallback(getAdCallback), request);
                }
                catch (Exception e)
                {
                    Debug.WriteLine(e.Message);
                }
            }
            else
            {
                // MMAdViewBrowser_LoadCompleted repeats the call once the shell is loaded.
                deferredAdCall = true;
            }

        }


        /// <summary>
        /// Builds the request URL by appending each parameter only when it is non-null. Only auid,
        /// ua and env pass through EscapeDataString; every other value is appended as given, so
        /// callers must supply URL-safe text for keywords, zip and the other properties.
        /// </summary>
        private string formAdCallUrl(string apid, string acid) 
        {

            // With the defaults this starts as sdkapid=28911&mmisdk=...&adtype=MMBannerAdTop, and
            // the optional parameters follow.
            string url = "http://ads.adserver.example/getAd.php5?sdkapid=" + apid + "&mmisdk=3.5.3-11.02.16.wsl&adtype=" + AdType;
            if (acid != null)
            {
                url += "&acid=" + acid;
            }
            if (auid != null)
            {
                url += "&auid=" + Uri.EscapeDataString(auid);
            }
            if (userAgent != null)
            {
                url += "&ua=" + Uri.EscapeDataString(userAgent);
            }
            if (this.AdHeight != null)
            {
                url += "&hsht=" + AdHeight;
            }
            if (AdWidth != null)
            {
                url += "&hswd=" + AdWidth;
            }
            if (Age != null)
            {
                url +="&age="+Age;
            }
            if (Zip != null)
            {
                url +="&zip="+Zip;
            }
            if (Income != null)
            {
                url +="&income="+Income;
            }
            if (Gender != null)
            {
                url +="&gender="+Gender;
            }
            if (Keywords != null)
            {
                url += "&kw=" + Keywords;
            }
            if (Latitude != null)
            {
                url += "&lat=" + Latitude;
            }
            if (Longitude != null)
            {
                url += "&long=" + Longitude;
            }
            if (Marital != null)
            {
                url += "&marital=" + Marital;
            }
            if (Ethnicity != null)
            {
                url += "&ethnicity=" + Ethnicity;
            }
            if (Orientation != null)
            {
                url += "&orientation=" + Orientation;
            }
            if (Politics != null)
            {
                url += "&politics=" + Politics;
            }
            if (Education != null)
            {
                url += "&education=" + Education;
            }
            if (Children != null)
            {
                url += "&children=" + Children;
            }
            if (firmwareVersion != null)
            {
                url += "&fw=" + firmwareVersion;
            }
            if (hardwareVersion != null)
            {
                url += "&hw=" + hardwareVersion;
            }
            if (env != null)
            {
                url += "&env=" + Uri.EscapeDataString(env);
            }
            if (Mxsdk != null)
            {
                url += "&mxsdk=" + Mxsdk;
            }
            // The current tick count makes each URL unique, so cached responses are not reused.
            url += "&cachebuster=" + DateTime.Now.Ticks.ToString();
            return url;
        }

        /// <summary>
        /// Runs on a background thread, so every UI or event work is queued with
        /// Dispatcher.BeginInvoke. A zero Content-Length raises failure and anything else raises
        /// success; in both cases the body is still read and passed to DisplayAd.
        /// </summary>
        private void getAdCallback(IAsyncResult result)
        {
            try
            {
                {
                    // Throws here for HTTP errors or network failures; the catch block then raises
                    // MMAdFailure.
                    response = ((HttpWebRequest)result.AsyncState).EndGetResponse(result);
                    Debug.WriteLine("Contoso Ads: Content length: {0} -- Content Type: {1}",
                        response.ContentLength, response.ContentType);
                    // An unknown length is reported as -1, so it counts as success.
                    if (response.ContentLength == 0)
                    {
                        Dispatcher.BeginInvoke(() => AdFailureEvent()); //raise AdFailed event
                    } else
                    {
                        Dispatcher.BeginInvoke(() => AdSuccessEvent()); //raise AdSuccess event
                    }
                    streamResult = response.GetResponseStream();
                    reader = new StreamReader(streamResult);
                    if (reader == null)
                        Debug.WriteLine("Contoso Ads: Reader is Null");
                    string responseString = reader.ReadToEnd();
                    // The string is captured into the closure so DisplayAd runs on the UI thread
                    // with the full body.
                    Dispatcher.BeginInvoke(() => DisplayAd(responseString));
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.Message);
                Dispatcher.BeginInvoke(() => AdFailureEvent()); //raise AdFailed event
            }
            finally
            {
                // Closing the response frees the connection on both success and failure paths.
                if (response != null)
                    response.Close();
            }
        }

        /// <summary>
        /// Runs on the UI thread. It puts non-empty ad markup into the shell's div and ignores an
        /// empty body, so the previous ad stays on screen.
        /// </summary>
        private void DisplayAd(string adResponse)
        {
            if (adResponse.Length > 0)
            {
                // Each new ad starts in overlay mode, and the ad's script notifications can change
                // the mode after this.
                clickBehavior = SHOULD_OVERLAY;
                try
                {
                    // Calls the script function defined in the shell HTML. This works only after
                    // the shell has loaded, which the webBrowserReady check in getAd ensures.
                    MMAdViewBrowser.InvokeScript("__SetMMAdDivContent__", new String[] { adResponse });
                    MMAdViewBrowser.Visibility = Visibility.Visible;
                }
                catch (Exception ex)
                {
                    Debug.WriteLine("Exception: " + ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// Handles every navigation the ad browser starts, such as a tap on an ad link. It hands
        /// the URI to a phone task or an overlay and then cancels the navigation, so the shell page
        /// stays loaded.
        /// </summary>
        private void MMAdViewBrowser_Navigating(object sender, NavigatingEventArgs e)
        {
            Debug.WriteLine("Contoso Ads: Navigation Event Occurred: " + e.Uri);
            // The overlay needs the current page. If the frame's content is not a
            // PhoneApplicationPage, the handler returns without cancelling.
            PhoneApplicationFrame rootFrame = (PhoneApplicationFrame)Application.Current.RootVisual;
            PhoneApplicationPage mainPage = rootFrame.Content as PhoneApplicationPage;

            if (mainPage == null)
                return;

            //Check to see if the ad is trying to provide a movie. If so, play it.
            if (e.Uri.AbsolutePath.EndsWith(".wmv") || e.Uri.AbsolutePath.EndsWith(".mp4"))
            {
                // Links ending in .wmv or .mp4 always go to the media player, whatever
                // clickBehavior is.
                Debug.WriteLine("Contoso Ads: Movie File, from the overlay");
                if (e.Uri != null)
                {
                    MediaPlayerLauncher player = new MediaPlayerLauncher();
                    player.Media = new Uri(e.Uri.ToString(), UriKind.Absolute);
                    player.Show();
                }
                e.Cancel = true;
                return;
            }

            // SHOULD_OVERLAY opens the link in a popup over the current page. EXTERNAL_BROWSER, or
            // any other value, falls to the last branch.
            if (clickBehavior == SHOULD_OVERLAY)
            {
                MMOverlayView overlayView = new MMOverlayView(mainPage);
                // The popup's Opened and Closed handlers toggle the refresh timer, so the ad does
                // not refresh while the overlay is showing.
                overlayView.OverlayPopup.Closed += new EventHandler(Overlay_Closed);
                overlayView.OverlayPopup.Opened += new EventHandler(Overlay_Opened);
                overlayView.OverlayPopup.IsOpen = true;
                OverlayOpenedEvent(); //raise MMOverlayOpened event
                
                // The overlay's own browser loads the tapped URI while this browser's navigation
                // is cancelled below.
                overlayView.MMOverlayViewBrowser.Source = e.Uri;

                overlayView.PageTurnLeftToRightAnimation.Begin();
                
            }
            else if (clickBehavior == CLICK_TO_MOVIE)
            {
                MediaPlayerLauncher player = new MediaPlayerLauncher();

                player.Media = new Uri(e.Uri.ToString(), UriKind.Absolute);
                player.Show();
            }
            else if (clickBehavior == CLICK_TO_MARKETPLACE)
            {
                // The URI text is passed as the Marketplace content identifier.
                MarketplaceDetailTask marketplaceDetailTask = new MarketplaceDetailTask();
                marketplaceDetailTask.ContentIdentifier = e.Uri.ToString();
                MarketplaceOpenedEvent(); //raise MMMarketplaceOpened event
                marketplaceDetailTask.Show();
            }
            else
            {
                WebBrowserTask webBrowserTask = new WebBrowserTask();
                // The whole URI is escaped before it is handed to the phone browser task.
                webBrowserTask.URL = Uri.EscapeDataString(e.Uri.ToString());
                BrowserOpenedEvent(); //raise MMBrowserOpened event
                webBrowserTask.Show(); // Goes to Internet Explorer
            }

            // Cancelling keeps the shell page and its injected ad in place.
            e.Cancel = true;
        }

        private void Open_Overlay(string url)
        {
            PhoneApplicationFrame rootFrame = (PhoneApplicationFrame)Application.Current.RootVisual;
            rootFrame.Navigate(new Uri("/WP7SDK;component/MMOverlayPage.xaml?url=" + url, UriKind.Relative));
        }        

        /// <summary>
        /// Toggles the timer when the overlay opens, which stops it if it was running.
        /// </summary>
        private void Overlay_Opened(object sender, EventArgs e)
        {
            Debug.WriteLine("Contoso Ads: Overlay opened");
            AdministerRefreshTimer();
        }

        /// <summary>
        /// Toggles the timer again when the overlay closes, which restarts it, then notifies
        /// listeners.
        /// </summary>
        private void Overlay_Closed(object sender, EventArgs e)
        {
            Debug.WriteLine("Contoso Ads: Overlay closed");
            AdministerRefreshTimer();
            OverlayClosedEvent(); //raise MMOverlayClosed event
        }

        private void MMAdViewBrowser_Navigated(object sender, NavigationEventArgs e)
        {
        }

        /// <summary>
        /// Only the first completed load counts; it marks the shell as ready, raises MMAdViewReady,
        /// and runs a getAd call that came in before the shell was ready.
        /// </summary>
        private void MMAdViewBrowser_LoadCompleted(object sender, NavigationEventArgs e)
        {
            Debug.WriteLine("Contoso Ads: AdLoadCompleted");
            if (webBrowserReady == false)
            {
                webBrowserReady = true;
                //raise MMAdViewReady event
                if (MMAdViewReady != null)
                    MMAdViewReady(this, null);
                
                if (deferredAdCall == true)
                {
                    deferredAdCall = false;
                    this.getAd();
                }

            }
        }

        //receives commands from the HTML/Javascript ads
        private void MMAdViewBrowser_ScriptNotify(object sender, NotifyEventArgs e)
        {
            // Messages are prefixes followed by a separator and a value, and each check below is
            // independent, so one message may match more than one block.
            Debug.WriteLine("Contoso Ads: Script Notify: " + e.Value);
            if (e.Value != null)
            {
                if (e.Value.StartsWith("shouldOverlay"))
                {
                    bool behavior;
                    // "shouldOverlay" is 13 characters, so Remove(0, 14) also drops the separator.
                    // For example "shouldOverlay:false" yields "false" and switches to the
                    // external browser; a bare "shouldOverlay" or an empty value keeps the
                    // overlay.
                    if (e.Value.Length > 13)
                    {
                        behavior = ((e.Value.Remove(0, 14) == "true") || (e.Value.Remove(0, 14) == "")) ? true : false;
                    } else
                    {
                        behavior = true;
                    }

                    if (behavior == true)
                    {
                        clickBehavior = SHOULD_OVERLAY;
                    } else
                    {
                        clickBehavior = EXTERNAL_BROWSER;
                    }
                }

                string url;
                
                if (e.Value.StartsWith("shouldClickToMarketplace;"))
                {
                    // The 25-character prefix includes the semicolon; the URL extracted here is
                    // not used later, and the next tap goes to the Marketplace branch of the
                    // Navigating handler.
                    url = e.Value.Remove(0, 25);
                    OverlayOpenedEvent();
                    clickBehavior = CLICK_TO_MARKETPLACE;
                }
                if (e.Value.StartsWith("shouldClickToMovie;"))
                {
                    // Removes the 19-character prefix "shouldClickToMovie;"; afterwards taps go to
                    // the media player.
                    url = e.Value.Remove(0, 19);
                    OverlayOpenedEvent();
                    clickBehavior = CLICK_TO_MOVIE;
                }
                // The two longer shouldOpen prefixes are excluded here because they have their own
                // blocks below.
                if (e.Value.StartsWith("shouldOpen")
                    && !e.Value.StartsWith("shouldOpenMarketplace")
                    && !e.Value.StartsWith("shouldOpenMovie"))
                {
                    
                    this.alert("Contoso Ads: Interstitial");
                    clickBehavior = SHOULD_OVERLAY;
                    // Drops "shouldOpen" plus one separator character, 11 characters in total.
                    url = e.Value.Remove(0, 11);
                    OverlayOpenedEvent(); //raise MMOverlayOpened event
                    
                    // Navigating the ad browser itself goes through MMAdViewBrowser_Navigating
                    // with clickBehavior set to overlay, so this opens the URL in the overlay
                    // popup.
                    this.MMAdViewBrowser.Navigate(new Uri(url, UriKind.RelativeOrAbsolute));
                }
                if (e.Value.StartsWith("shouldOpenMarketplace"))
                {
                    // 21 prefix characters plus one separator; the value goes to the phone
                    // browser, not to the Marketplace task.
                    url = e.Value.Remove(0, 22);

                    var wbt = new WebBrowserTask
                    {
                        URL = Uri.EscapeDataString(url)
                    };
                    wbt.Show();
                }
                if (e.Value.StartsWith("shouldOpenMovie"))
                {
                    // 15 prefix characters plus one separator; the rest must be an absolute URI,
                    // otherwise the Uri constructor throws.
                    url = e.Value.Remove(0, 16);

                    if (url != null)
                    {
                        var mpl = new MediaPlayerLauncher 
                            {
                                Media = new Uri(url, UriKind.Absolute) 
                            };
                        mpl.Show();
                    }
                }
                if (e.Value.StartsWith("getUAString"))
                {
                    // Replaces the user agent with the one the page reports; "getUAString" plus
                    // its separator is 12 characters, and the next request URL uses the new value.
                    userAgent = e.Value.Remove(0, 12);
                }
            }
        }

        /// <summary>
        /// Each raise helper checks for subscribers first, because invoking an event that has no
        /// handlers would throw.
        /// </summary>
        private void OverlayOpenedEvent()
        {
            if (MMOverlayOpened != null)
            {
                MMOverlayOpened(this, null);
            }
        }

        private void OverlayClosedEvent()
        {
            if (MMOverlayClosed != null)
            {
                MMOverlayClosed(this, null);
            }
        }

        private void AdSuccessEvent()
        {
            if (MMAdSuccess != null)
            {
                MMAdSuccess(this, null);
            }
        }

        private void AdFailureEvent()
        {
            if (MMAdFailure != null)
            {
                MMAdFailure(this, null);
            }
        }

        private void VideoPlayerEvent()
        {
            //not yet supported
            if (MMVideoPlayerOpened != null)
            {
                MMVideoPlayerOpened(this, null);
            }
        }

        private void BrowserOpenedEvent()
        {
            if (MMBrowserOpened != null)
            {
                MMBrowserOpened(this, null);
            }
        }

        private void MarketplaceOpenedEvent()
        {
            if (MMMarketplaceOpened != null)
            {
                MMMarketplaceOpened(this, null);
            }
        }

        /* Ad-Parameters */

        // acid
        public string Acid
        {
            // Sent as the acid parameter; a null value leaves it out.
            get { return mmacid; }
            set { mmacid = value; }
        }

        // apid
        public string Apid
        {
            // Sent as sdkapid and defaults to the built-in value.
            get { return apid; }
            set { apid = value; }
        }

        // refresh timer, in seconds; values below 15 disable automatic refresh
        public int RefreshTimer
        {
            get { return _refreshTimer; }
            set { _refreshTimer = value; }
        }

        /// <summary>
        /// Its enum name becomes the adtype parameter.
        /// </summary>
        public MMAdType AdType
        {
            get
            {
                return this._adType;
            }
            set
            {
                this._adType = value;
            }
        }

        /// <summary>
        /// The size properties are sent as hsht and hswd when set.
        /// </summary>
        public string AdHeight
        {
            get
            {
                return this._adHeight;
            }
            set
            {
                this._adHeight = value;
            }
        }

        public string AdWidth
        {
            get
            {
                return this._adWidth;
            }
            set
            {
                this._adWidth = value;
            }
        }

        public string Age
        {
            get
            {
                return this._age;
            }
            set
            {
                this._age = value;
            }
        }

        public string Zip
        {
            get
            {
                return this._zip;
            }
            set
            {
                this._zip = value;
            }
        }

        public string Income
        {
            get
            {
                return this._income;
            }
            set
            {
                this._income = value;
            }
        }

        public string Gender
        {
            get
            {
                return this._gender;
            }
            set
            {
                this._gender = value;
            }
        }

        public string Keywords
        {
            get
            {
                return this._keywords;
            }
            set
            {
                this._keywords = value;
            }
        }

        public string Latitude
        {
            get
            {
                return this._latitude;
            }
            set
            {
                this._latitude = value;
            }
        }

        public string Longitude
        {
            get
            {
                return this._longitude;
            }
            set
            {
                this._longitude = value;
            }
        }

        public string Marital
        {
            get
            {
                return this._marital;
            }
            set
            {
                this._marital = value;
            }
        }

        public string Ethnicity
        {
            get
            {
                return this._ethnicity;
            }
            set
            {
                this._ethnicity = value;
            }
        }

        public string Orientation
        {
            get
            {
                return this._orientation;
            }
            set
            {
                this._orientation = value;
            }
        }

        public string Politics
        {
            get
            {
                return this._politics;
            }
            set
            {
                this._politics = value;
            }
        }

        public string Children
        {
            get
            {
                return this._children;
            }
            set
            {
                this._children = value;
            }
        }

        public string Education
        {
            get
            {
                return this._education;
            }
            set
            {
                this._education = value;
            }
        }

        /// <summary>
        /// Appended as the mxsdk parameter without escaping.
        /// </summary>
        public string Mxsdk
        {
            get
            {
                return this._mxsdk;
            }
            set
            {
                this._mxsdk = value;
            }
        }

        /// <summary>
        /// Writes timestamped debug output only while debugMode is true; it has no effect on the
        /// user.
        /// </summary>
        private void alert(string s)
        {

            if (debugMode == true)
            {
                DateTime now = DateTime.Now;
                Debug.WriteLine("[" + now.ToShortDateString() + "_" + now.ToLongTimeString() + "] " + s);
            }
        }
    }
}
