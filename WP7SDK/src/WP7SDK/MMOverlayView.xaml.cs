/*
 * Hosts a web overlay in a popup above a phone page and bridges it to native features. The
 * constructor makes room for the system tray, hides the page's app bar, and hooks the page's back
 * key. The close button, the back key, or a "shouldCloseOverlay" script message closes the popup,
 * shows the app bar again and unhooks the handler. Script messages from the page can create
 * invisible touch areas whose gestures go back to the page as touch events, start or stop
 * accelerometer readings sent to the page, or open links in the external browser. Navigation to
 * movie files or marketplace links is handed to the matching phone tasks.
 */
namespace wellaLin
{
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Input;
using Microsoft.Phone.Controls;
using System.Diagnostics;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;
using System.ComponentModel;
using Microsoft.Devices.Sensors;

internal partial class MMOverlayView : UserControl
{

    /// <summary>
    /// Values for clickBehavior; only CLICK_TO_MARKETPLACE changes how navigation is handled.
    /// </summary>
    static int SHOULD_OVERLAY = 1;
    static int CLICK_TO_MARKETPLACE = 4;

    /// <summary>
    /// Set only when the constructor hid a visible app bar, so the close paths show only a bar that
    /// this view hid.
    /// </summary>
    IApplicationBar hiddenApplicationBar = null;
    int clickBehavior = SHOULD_OVERLAY;

    Accelerometer accelerometer;
    /// <summary>
    /// Swipe areas are separate popups, not children of OverlayPopup, so they are kept here and
    /// closed with the overlay.
    /// </summary>
    List<Popup> swipePopups = new List<Popup>();
    bool debugMode = true;

    PhoneApplicationPage mainPage;

    /// <summary>
    /// Kept in a field so that the same delegate can be removed from BackKeyPress when the overlay
    /// closes.
    /// </summary>
    EventHandler<CancelEventArgs> backKeyPressHandler;

    public MMOverlayView(PhoneApplicationPage mp)
    {
        this.InitializeComponent();
        // constructor.
        mainPage = mp;
        // The handler is attached for the lifetime of the open overlay and removed by both close
        // paths.
        mainPage.BackKeyPress += backKeyPressHandler = new EventHandler<CancelEventArgs>(this.OverlayView_OnBackKeyPress);

        // Determine if we should adjust the top margin and height of the WebBrowser used for showing overlays
        Thickness browserMargins = MMOverlayViewBrowser.Margin;
        // With the tray shown, the browser moves down 32 pixels and loses 32 pixels of height so
        // that it stays below the tray and keeps its bottom edge.
        if (SystemTray.IsVisible == true)
        {
            browserMargins.Top += 32;
            MMOverlayViewBrowser.Height -= 32;
        }
        MMOverlayViewBrowser.Margin = browserMargins;

        // We use this as a way to remember whether the page had an appbar visible when we hide it.
        if (mp.ApplicationBar != null && mp.ApplicationBar.IsVisible == true)
        {
            hiddenApplicationBar = mp.ApplicationBar;
            hiddenApplicationBar.IsVisible = false;
        }
    }

    private void CloseButton_Click(object sender, RoutedEventArgs e)
    {
        OverlayPopup.IsOpen = false;
        if (hiddenApplicationBar != null)
            hiddenApplicationBar.IsVisible = true;

        mainPage.BackKeyPress -= backKeyPressHandler;
    }

    /// <summary>
    /// Closes the overlay in the same way as the close button. It also sets e.Cancel so that the
    /// back press does not leave the page.
    /// </summary>
    public void OverlayView_OnBackKeyPress(object sender, CancelEventArgs e)
    {
        Debug.WriteLine("OverlayView_OnBackKeyPress");

        OverlayPopup.IsOpen = false;
        if (hiddenApplicationBar != null)
            hiddenApplicationBar.IsVisible = true;

        mainPage.BackKeyPress -= backKeyPressHandler;
        e.Cancel = true;
    }

    //
    // delegate for the Overlay WebBrowser Control
    //
    void MMOverlayView_Navigating(object sender, NavigatingEventArgs e)
    {
        this.alert("Alvolia Media: Overlay navigating to: " + e.Uri);

        // Open movie files in the native handler
        if (e.Uri.AbsolutePath.EndsWith(".wmv") || e.Uri.AbsolutePath.EndsWith(".mp4"))
        {
            this.alert("Alvolia Media: Movie File, from the overlay");
            if (e.Uri != null)
            {

                MediaPlayerLauncher mpLaunch = new MediaPlayerLauncher();
                mpLaunch.Media = new Uri(e.Uri.ToString(), UriKind.Absolute);
                mpLaunch.Show();
            }
            e.Cancel = true;
        }

        // In this mode every navigation is cancelled and the escaped URI is opened in the external
        // browser instead.
        if (this.clickBehavior == CLICK_TO_MARKETPLACE)
        {
            WebBrowserTask wbt = new WebBrowserTask();
            wbt.URL = Uri.EscapeDataString(e.Uri.ToString());
            wbt.Show();
            e.Cancel = true;
        }

        // The id is read from the query: IndexOf("&id") + 4 skips "&id=", so "?a=1&id=abc" gives
        // "abc".
        if ((e.Uri.Scheme + "://" + e.Uri.Host + e.Uri.AbsolutePath).Equals("http://social.zune.net/redirect"))
        {
            if (e.Uri.Query.ToString().Contains("&id"))
            {
                MarketplaceDetailTask mdt = new MarketplaceDetailTask();
                mdt.ContentIdentifier = e.Uri.Query.Substring(e.Uri.Query.IndexOf("&id") + 4);
                mdt.Show();
            }

        }
    }

    // Code to execute on Manipulation starting
    void swipeRectangle_ManipulationStarted(object sender, ManipulationStartedEventArgs e)
    {
        // The touch is sent to the page's touchWrapper function as a query-style string, for
        // example "type=touchstart&pageX=10&pageY=20". Exceptions from InvokeScript are caught and
        // only logged.
        string TheScript = "type=touchstart&pageX=" + e.ManipulationOrigin.X.ToString() + "&pageY=" + e.ManipulationOrigin.Y.ToString();
        try
        {
            MMOverlayViewBrowser.InvokeScript("touchWrapper", TheScript);
        }
        catch (Exception except)
        {
            System.Diagnostics.Debug.WriteLine(except.Message);
        }
    }

    // Code to execute on Manipulation delta
    void swipeRectangle_ManipulationDelta(object sender, ManipulationDeltaEventArgs e)
    {
        string TheScript = "type=touchmove&pageX=" + e.ManipulationOrigin.X.ToString() + "&pageY=" + e.ManipulationOrigin.Y.ToString();
        try
        {
            MMOverlayViewBrowser.InvokeScript("touchWrapper", TheScript);
        }
        catch (Exception except)
        {
            System.Diagnostics.Debug.WriteLine(except.Message);
        }
    }

    // Code to execute when the manipulation has ended
    void swipeRectangle_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
    {
        string TheScript = "type=touchend&pageX=" + e.ManipulationOrigin.X.ToString() + "&pageY=" + e.ManipulationOrigin.Y.ToString();
        try
        {
            MMOverlayViewBrowser.InvokeScript("touchWrapper", TheScript);
        }
        catch (Exception except)
        {
            System.Diagnostics.Debug.WriteLine(except.Message);
        }

    }
    //
    // Overlay Web Browser calls back
    //
    void MMOverlayViewBrowser_ScriptNotify(object sender, NotifyEventArgs e)
    {
        this.alert("Alvolia Media: Overlay Script Notify: " + e.Value);

        string strPrefix = "CreateSwipeRectangle:";

        // The expected form is "CreateSwipeRectangle:direction,x,y,width,height". For
        // "CreateSwipeRectangle:left,10,20,100,50" a 100 by 50 area opens at (10, 200). If there
        // are fewer than five parts, a number does not parse, or a size is negative, nothing is
        // created.
        if (e.Value.StartsWith(strPrefix))
        {
            string TheRest = e.Value.Substring(strPrefix.Length);
            string[] strParams = TheRest.Split(new Char[] { ',' });

            int x1, y1, width, height;
            if (strParams.Length >= 5
                && int.TryParse(strParams[1], out x1)
                && int.TryParse(strParams[2], out y1)
                && int.TryParse(strParams[3], out width)
                && int.TryParse(strParams[4], out height)
                && width >= 0 && height >= 0)
            {
                string direction = strParams[0];
                // Adds 180 to the page's y coordinate before it is used as the popup's vertical
                // offset.
                y1 += 180;

                Popup popSwipeRectangle = new Popup();
                popSwipeRectangle.HorizontalOffset = x1;
                popSwipeRectangle.VerticalOffset = y1;
                popSwipeRectangle.Width = width;
                popSwipeRectangle.Height = height;



                Rectangle swipeRectangle = new Rectangle();
                swipeRectangle.Width = width;
                swipeRectangle.Height = height;



                // The near-zero opacity keeps the area almost invisible while still giving it a
                // fill that receives touches.
                SolidColorBrush s = new SolidColorBrush(Colors.Gray);
                s.Opacity = 0.01;
                swipeRectangle.Fill = s;

                swipeRectangle.ManipulationStarted += new EventHandler<ManipulationStartedEventArgs>(swipeRectangle_ManipulationStarted);
                swipeRectangle.ManipulationDelta += new EventHandler<ManipulationDeltaEventArgs>(swipeRectangle_ManipulationDelta);
                swipeRectangle.ManipulationCompleted += new EventHandler<ManipulationCompletedEventArgs>(swipeRectangle_ManipulationCompleted);


                popSwipeRectangle.Child = swipeRectangle;

                popSwipeRectangle.IsOpen = true;
                swipePopups.Add(popSwipeRectangle);
            }

        }

        // Callback for the close button
        if (e.Value == "shouldCloseOverlay")
        {
            CloseButton_Click(this, null);

        }

        if (e.Value == "shouldAccelerate")
        {
            // Any earlier sensor is stopped before it is replaced, so repeated requests do not
            // leave two running.
            if (accelerometer != null)
                accelerometer.Stop();
            accelerometer = new Accelerometer();
            // Readings are marshalled through the Dispatcher so that InvokeScript runs on the UI
            // thread.
            accelerometer.ReadingChanged += (o, a) => Dispatcher.BeginInvoke(() => Accelerometer_ReadingChanged(o, a));
            accelerometer.Start();
        }

        if (e.Value == "stopAccelerometer")
        {
            if (accelerometer != null)
            {
                accelerometer.Stop();
            }
        }

        if (e.Value.StartsWith("shouldOpenMarketplace") && e.Value.Length >= 22)
        {
            string TheURL = e.Value.Remove(0, 22);
            WebBrowserTask wbt = new WebBrowserTask();
            wbt.URL = Uri.EscapeDataString(TheURL);
            wbt.Show();
        }

    }

    private void OverlayPopup_Closed(object sender, EventArgs e)
    {
        foreach (Popup p in swipePopups)
            p.IsOpen = false;
    }

    private void OverlayPopup_Opened(object sender, EventArgs e)
    {
    }

    private void MMOverlayViewBrowser_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
    {
    }

    private void Accelerometer_ReadingChanged(object sender, AccelerometerReadingEventArgs e)
    {

        // Sent to accelerometerCallback as "x,y,z". Exceptions from InvokeScript are caught and
        // logged.
        string script = e.X.ToString() + "," + e.Y.ToString() + "," + e.Z.ToString();
        try
        {
            MMOverlayViewBrowser.InvokeScript("accelerometerCallback", script);
        }
        catch (Exception except)
        {
            System.Diagnostics.Debug.WriteLine(except.Message);
        }

    }

    #region alert

    // Logging with Debug
    private void alert(string s)
    {
        // Each message gets a local date and time prefix and is written only while debugMode is
        // true.
        if (debugMode == true)
        {
            DateTime now = DateTime.Now;
            Debug.WriteLine("[" + now.ToShortDateString() + "_" + now.ToLongTimeString() + "] " + s);
        }
    }
    #endregion

}
}
