/*
 * Drives the app's ad pages from start to finish. Each test stores contacts, restarts the app, and
 * then scripts taps, link clicks, browser notifications, swipes and tilts. Results are read from
 * three places: the Screen() dump, the launches recorded in StandIn.Shown, and the server's
 * request log in Served. Setting server.NoAd before Restart makes the start land on callAds and
 * its MMAdView banner instead of the Ad page with the house image. HostedAd uses this to hand
 * tests that banner, and Popup.open shows whether the overlay is up.
 */
using System.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Microsoft.Phone;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using smartdialer;
using wellaLin;
using Xunit;

namespace SmartDialer.Tests
{
    public class AdTests : PhoneTest
    {
        /// <summary>
        /// The link that the network banner's markup carries and that the banner and overlay
        /// browsers follow. The WebBrowserTask assertions compare it percent-escaped, because that
        /// launch shows the URL encoded.
        /// </summary>
        const string landing = "http://ads.adserver.example/landing?adtype=MMBannerAdTop";

        [Fact]
        public void HouseAdShowsOnceAStartAndOpensTheMarketplace()
        {
            Store(Ann());
            // No PassAd here, so the start's ad page stays on screen for the assertions.
            Restart();
            Assert.StartsWith("Ad\n", Screen());
            // The byte count must equal Internet.Server.Placeholder's length, which ties the
            // bitmap to the server's answer.
            Assert.Contains("Image adsrc: bitmap of " + Internet.Server.Placeholder.Length + " bytes", Screen());
            Do("tap adsrc");
            Assert.Equal("[MarketplaceDetailTask] " + server.AdUri + " (Applications)", Shown);
            Do("tap install");
            // The install tap launches the same marketplace page again, so two recorded launches
            // name server.AdUri.
            Assert.Equal(2, StandIn.Shown.Count(l => l.Contains(server.AdUri)));
            // Continuing reaches MainPage. Pivot 1 with menu 1 opens the about page, and back
            // returns from it.
            Do("tap _continue", "tap pivot 1", "menu 1", "back");
            Assert.StartsWith("MainPage", Screen());
            Restart();
            // On the second start, a tap on LayoutRoot at 0.4, rather than the 0 that PassAd uses,
            // leads to the trial page.
            Do("tap LayoutRoot 0.4");
            Assert.StartsWith("trial", Screen());
        }

        [Fact]
        public void NetworkAdOpensTheOverlayWhichBackCloses()
        {
            // With NoAd the start skips the house ad page and shows callAds with the network
            // banner.
            server.NoAd = true;
            Store(Ann());
            Restart();
            Assert.StartsWith("callAds", Screen());
            // The banner browser stays at about:blank and receives its markup through a script
            // call.
            Assert.Contains("MMAdViewBrowser: about:blank script __SetMMAdDivContent__(<a href=\"" + landing + "\">", Screen());
            Do("link MMAdViewBrowser " + landing);
            // Following the banner link opens a Popup whose LayoutRoot grid holds the overlay
            // browser at that link.
            Assert.Contains("Popup\n  Grid LayoutRoot\n    [0] WebBrowser MMOverlayViewBrowser: " + landing, Screen());
            Do("back");
            // Back closes only the popup; the callAds page stays.
            Assert.StartsWith("callAds", Screen());
            Assert.Empty(Popup.open);
            Do("tap textBlock");
            Assert.StartsWith("trial", Screen());
            // btnBack leaves the trial page, and tapping LayoutRoot at 0 passes the ad page.
            Do("tap btnBack", "tap LayoutRoot 0");
            Assert.StartsWith("MainPage", Screen());
        }

        /// <summary>
        /// Returns the MMAdView that is the third child of callAds' LayoutRoot StackPanel; the
        /// casts throw if that layout changes.
        /// </summary>
        MMAdView HostedAd()
        {
            server.NoAd = true;
            Store(Ann());
            Restart();
            return (MMAdView)((StackPanel)phone.Find("LayoutRoot")).Children[2];
        }

        [Fact]
        public void AdRequestCarriesTheDeviceAndTargetingValues()
        {
            MMAdView ad = HostedAd();
            bool success = false;
            // Success is raised through the dispatcher, so it is only seen after RunUntilIdle
            // drains the queued work.
            ad.MMAdSuccess += (o, e) => success = true;
            ad.Acid = "77";
            ad.AdWidth = "320";
            ad.AdHeight = "50";
            ad.Age = "30";
            ad.Zip = "10001";
            ad.AdType = MMAdView.MMAdType.MMBannerAdRectangle;
            ad.CallForAd();
            Dispatcher.RunUntilIdle();
            Assert.True(success);
            // Picks the newest getAd.php5 request with zip=, which is the one CallForAd just made
            // using the Zip set above.
            string request = Served.Split('\n').Last(l => l.Contains("getAd.php5") && l.Contains("zip="));
            // AdHeight 50 and AdWidth 320 come back as hsht=50 and hswd=320. The user agent
            // arrives percent-escaped, and the remaining values describe the device.
            foreach (string v in new[] { "sdkapid=28911", "adtype=MMBannerAdRectangle", "&acid=77", "&auid=BwEEAggFBwEEAggFBwEEAggFBwE%3D", "IEMobile%2F7.0%3B%20Emulator%3B%20XDeviceEmulator", "&hsht=50", "&hswd=320", "&age=30", "&zip=10001", "&fw=7.0.7004.0", "&hw=1.0.0.0" })
                Assert.Contains(v, request);
            // The banner markup is sized from the same AdWidth and AdHeight.
            Assert.Contains("width=\"320\" height=\"50\"", Screen());
        }

        [Fact]
        public void EmptyAdAnswerRaisesFailure()
        {
            // NoFill makes the server answer the ad request with nothing.
            server.NoFill = true;
            MMAdView ad = new MMAdView();
            string raised = "";
            int thread = 0;
            ad.MMAdViewReady += (o, e) => raised += "ready ";
            ad.MMAdSuccess += (o, e) => raised += "success ";
            ad.MMAdFailure += (o, e) => { raised += "failure "; thread = System.Environment.CurrentManagedThreadId; };
            // Raising Loaded is what starts the request and raises MMAdViewReady.
            StandIn.RaiseLoaded(ad);
            // Stops early once the failure handler has recorded a thread id; five drains is the
            // upper bound.
            for (int i = 0; i < 5 && thread == 0; i++)  // the ad request is not among the UI thread's pending work
                Dispatcher.RunUntilIdle();
            // Ready comes before failure, and success is never raised for an empty answer.
            Assert.Equal("ready failure ", raised);
            // The failure handler runs on the test's own thread, not on the thread that received
            // the answer.
            Assert.Equal(System.Environment.CurrentManagedThreadId, thread);
        }

        [Fact]
        public void ScriptCommandsDecideWhatAClickDoes()
        {
            MMAdView ad = HostedAd();
            // Each notify hands the banner browser a script command; the following link click is
            // handled as the last command says.
            Do("notify MMAdViewBrowser shouldClickToMarketplace;x", "link MMAdViewBrowser " + landing);
            Assert.Equal("[MarketplaceDetailTask] " + landing + " (Applications)", Shown);
            Do("notify MMAdViewBrowser shouldClickToMovie;x", "link MMAdViewBrowser " + landing);
            Assert.Equal("[MediaPlayerLauncher] " + landing, Shown);
            Do("notify MMAdViewBrowser shouldOverlay:false", "link MMAdViewBrowser " + landing);
            // With the overlay off, the link goes to the web browser task with the whole URL
            // escaped, and no popup opens.
            Assert.Equal("[WebBrowserTask] http%3A%2F%2Fads.adserver.example%2Flanding%3Fadtype%3DMMBannerAdTop", Shown);
            Assert.Empty(Popup.open);
            Do("notify MMAdViewBrowser shouldOverlay:true", "link MMAdViewBrowser " + landing);
            Assert.Single(Popup.open);
            // shouldOpen loads its URL straight into a new overlay.
            Do("back", "notify MMAdViewBrowser shouldOpen:http://ads.adserver.example/landing?open");
            Assert.Contains("MMOverlayViewBrowser: http://ads.adserver.example/landing?open", Screen());
            // shouldOpenMarketplace opens its URL in the web browser, escaped, not in the
            // marketplace task.
            Do("back", "notify MMAdViewBrowser shouldOpenMarketplace:http://m.example/app");
            Assert.Equal("[WebBrowserTask] http%3A%2F%2Fm.example%2Fapp", Shown);
            Do("notify MMAdViewBrowser shouldOpenMovie:http://v.example/a.mp4");
            Assert.Equal("[MediaPlayerLauncher] http://v.example/a.mp4", Shown);
            // getUAString replaces the user agent for later requests. Because it is escaped, the
            // embedded &hswd=1 turns into %26hswd%3D1 instead of adding a query parameter.
            Do("notify MMAdViewBrowser getUAString:Test Agent/1.0; x&hswd=1");
            ad.CallForAd();
            Dispatcher.RunUntilIdle();
            Assert.Contains("&ua=Test%20Agent%2F1.0%3B%20x%26hswd%3D1&", Served);
        }

        [Fact]
        public void MovieLinksLaunchThePlayer()
        {
            HostedAd();
            Do("notify MMAdViewBrowser shouldOverlay:false", "link MMAdViewBrowser http://v.example/clip.mp4");
            // With the overlay off, an .mp4 link is the only launch: the media player with the raw
            // URL.
            Assert.Equal("[MediaPlayerLauncher] http://v.example/clip.mp4", Assert.Single(StandIn.Shown));
            Do("notify MMAdViewBrowser shouldOverlay:true", "link MMAdViewBrowser http://v.example/clip.mp4");
            // With the overlay on, a movie link still launches the player and opens no popup.
            Assert.Empty(Popup.open);
            Do("link MMAdViewBrowser " + landing, "link MMOverlayViewBrowser http://v.example/clip.wmv");
            Assert.Equal("[MediaPlayerLauncher] http://v.example/clip.wmv", Shown);
            // The .wmv link clicked inside the overlay reaches the player without the server ever
            // being asked for it.
            Assert.DoesNotContain("clip.wmv", Served);
        }

        [Fact]
        public void OverlayCarriesOutItsCommandsAndRestoresTheAppBar()
        {
            HostedAd();
            // A bar of the test's own is set so that its visibility can be checked; opening the
            // overlay hides it.
            ApplicationBar bar = new ApplicationBar();
            phone.Page.ApplicationBar = bar;
            Do("link MMAdViewBrowser " + landing);
            Assert.False(bar.IsVisible);
            WebBrowser overlay = (WebBrowser)phone.Find("MMOverlayViewBrowser");
            // CreateSwipeRectangle registers a touch area, and a swipe at 10,20 inside it is sent
            // back to the page as a touchend with those coordinates.
            Do("notify MMOverlayViewBrowser CreateSwipeRectangle:left,0,0,480,100", "swipe 10 20");
            Assert.Equal("touchWrapper(type=touchend&pageX=10&pageY=20)", overlay.lastScript);
            Do("notify MMOverlayViewBrowser shouldAccelerate", "tilt 1 2 3");
            Assert.Equal("accelerometerCallback(1,2,3)", overlay.lastScript);
            // After stopAccelerometer, the tilt 4 5 6 reaches no script, so the last call still
            // carries 1,2,3.
            Do("notify MMOverlayViewBrowser stopAccelerometer", "tilt 4 5 6");
            Assert.Equal("accelerometerCallback(1,2,3)", overlay.lastScript);
            Do("notify MMOverlayViewBrowser shouldOpenMarketplace:http://m.example/x");
            Assert.Equal("[WebBrowserTask] http%3A%2F%2Fm.example%2Fx", Shown);
            // A redirect link whose type is phoneApp opens the marketplace detail page for its id
            // value.
            Do("link MMOverlayViewBrowser http://social.zune.net/redirect?type=phoneApp&id=abc");
            Assert.Equal("[MarketplaceDetailTask] abc (Applications)", Shown);
            // The button closes the overlay and shows the app bar again.
            Do("tap button");
            Assert.True(bar.IsVisible);
            Assert.Empty(Popup.open);
            // shouldCloseOverlay is a second way to close, and it also restores the bar.
            Do("link MMAdViewBrowser " + landing, "notify MMOverlayViewBrowser shouldCloseOverlay");
            Assert.DoesNotContain("MMOverlayViewBrowser", Screen());
            Assert.True(bar.IsVisible);
            // With no popup left to close, back leaves callAds for MainPage.
            Do("back");
            Assert.StartsWith("MainPage", Screen());
        }

        [Fact]
        public void VideoTitleIsTheVideosNameOrIntroduction()
        {
            VideoToVideoTitleConverter c = new VideoToVideoTitleConverter();
            Assert.Equal("Tour", c.Convert(new Videos { VideoName = "Tour" }, typeof(string), null, null));
            // A null video gets the fixed title Introduction instead of a name.
            Assert.Equal("Introduction", c.Convert(null, typeof(string), null, null));
        }
    }
}
