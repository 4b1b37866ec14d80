// Stand-in for Windows Phone 7: Microsoft.Phone (pages, frame, browser, shell, launchers, Marketplace, device) and Microsoft.Devices.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Navigation;
using System.Windows.Threading;
using Microsoft.Phone.Controls;

namespace Microsoft.Phone
{
    /// <summary>what the phone shows outside the app (launchers, message boxes) and its connection to the network</summary>
    internal static class StandIn
    {
        internal static readonly List<string> Shown = new List<string>();
        static readonly HttpClient http = new HttpClient();

        internal static void Show(string kind, string text)
        {
            string line = ("[" + kind + "] " + text).Trim();
            Shown.Add(line);
            Console.WriteLine(line);
        }

        /// <summary>loads uri off the UI thread (redirects followed, proxy from the environment), then calls done on the UI thread</summary>
        internal static void Load(Uri uri, Action<Uri, byte[], Exception> done)
        {
            Dispatcher.OperationStarted();
            Task.Run(async () =>
            {
                Uri final = uri;
                byte[] body = null;
                Exception error = null;
                try
                {
                    HttpResponseMessage r = await http.GetAsync(uri);
                    r.EnsureSuccessStatusCode();
                    final = r.RequestMessage.RequestUri;
                    body = await r.Content.ReadAsByteArrayAsync();
                }
                catch (Exception e) { error = e; }
                Dispatcher.OperationCompleted(() => done(final, body, error));
            });
        }

        /// <summary>the elements inside e</summary>
        internal static IEnumerable<UIElement> Children(object e)
        {
            switch (e)
            {
                case Panel p: foreach (UIElement c in p.Children) yield return c; break;
                case ItemsControl i: foreach (object c in i.Items) if (c is UIElement u) yield return u; break;
                case ContentControl c: if (c.Content is UIElement cu) yield return cu; break;
                case UserControl u: if (u.Content != null) yield return u.Content; break;
                case Border b: if (b.Child != null) yield return b.Child; break;
                case System.Windows.Controls.Primitives.Popup p: if (p.Child != null) yield return p.Child; break;
            }
        }

        internal static void RaiseLoaded(UIElement e)
        {
            if (e is FrameworkElement f) f.OnLoaded();
            foreach (UIElement c in new List<UIElement>(Children(e)))
                RaiseLoaded(c);
        }
    }
}

namespace Microsoft.Phone.Controls
{
    public enum SupportedPageOrientation { Portrait, Landscape, PortraitOrLandscape }
    public enum PageOrientation { None, Portrait, Landscape, PortraitUp, LandscapeLeft, LandscapeRight }

    public class PhoneApplicationPage : Page
    {
        public NavigationService NavigationService { get; internal set; }
        public IDictionary<string, object> State { get; } = new Dictionary<string, object>();
        public Microsoft.Phone.Shell.IApplicationBar ApplicationBar { get; set; }
        public SupportedPageOrientation SupportedOrientations { get; set; }
        public PageOrientation Orientation { get; set; }
        public event EventHandler<CancelEventArgs> BackKeyPress;

        protected internal virtual void OnNavigatedFrom(NavigationEventArgs e) { }
        internal void OnBackKeyPress(CancelEventArgs e) { BackKeyPress?.Invoke(this, e); }
    }

    public class PhoneApplicationFrame : ContentControl
    {
        readonly Stack<PhoneApplicationPage> back = new Stack<PhoneApplicationPage>();
        public event EventHandler<NavigationEventArgs> Navigated;
        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;
        public bool CanGoBack { get { return back.Count > 0; } }

        /// <summary>creates the x:Class of the app's XAML at that path, leaving the current page on the back stack</summary>
        public bool Navigate(Uri source)
        {
            Dispatcher.Post(() =>
            {
                // Only the part before '?' picks the page and the query string is dropped, unlike
                // Windows Phone, which passes it to the new page's NavigationContext.QueryString.
                string path = source.OriginalString.Split('?')[0];
                PhoneApplicationPage page;
                try
                {
                    page = (PhoneApplicationPage)XamlReader.Create(Application.Current.GetType().Assembly, path);
                }
                catch (Exception e)
                {
                    Console.WriteLine("[NavigationFailed] " + source + ": " + (e.InnerException ?? e).Message);
                    NavigationFailed?.Invoke(this, new NavigationFailedEventArgs { Exception = e, Uri = source });
                    return;
                }
                PhoneApplicationPage leaving = Content as PhoneApplicationPage;
                if (leaving != null)
                {
                    leaving.OnNavigatedFrom(new NavigationEventArgs(page, source));
                    back.Push(leaving);
                }
                Show(page, source);
            });
            return true;
        }

        public void GoBack()
        {
            if (!CanGoBack)
                throw new InvalidOperationException("no page to go back to");
            PhoneApplicationPage page = back.Pop();
            Dispatcher.Post(() =>
            {
                ((PhoneApplicationPage)Content).OnNavigatedFrom(new NavigationEventArgs(page, null));
                Show(page, null);
            });
        }

        /// <summary>
        /// The page shown here gets no OnNavigatedTo call, unlike Windows Phone, which calls it on
        /// each page it navigates to; only OnNavigatedFrom on the page left and the Loaded pass
        /// run.
        /// </summary>
        void Show(PhoneApplicationPage page, Uri source)
        {
            page.NavigationService = page.NavigationService ?? new NavigationService(this);
            Content = page;
            Navigated?.Invoke(this, new NavigationEventArgs(page, source));
            Microsoft.Phone.StandIn.RaiseLoaded(page);
        }

        /// <summary>the hardware Back key: false when there is no page to go back to</summary>
        internal bool OnBackKey()
        {
            CancelEventArgs e = new CancelEventArgs();
            ((PhoneApplicationPage)Content).OnBackKeyPress(e);
            if (e.Cancel)
                return true;
            if (!CanGoBack)
                return false;
            GoBack();
            return true;
        }
    }

    public class NavigatingEventArgs : CancelEventArgs
    {
        public Uri Uri { get; internal set; }
    }

    public class NotifyEventArgs : EventArgs
    {
        public string Value { get; internal set; }
    }

    /// <summary>a browser with no script engine: it loads pages over HTTP and records the scripts it is asked to run</summary>
    public class WebBrowser : Control
    {
        Uri source;
        string document = "";
        internal string lastScript;
        /// <summary>
        /// IsScriptEnabled is stored but changes nothing in this stub, unlike the phone's browser,
        /// which runs a page's scripts only when it is true.
        /// </summary>
        public bool IsScriptEnabled { get; set; }
        public event EventHandler<NavigatingEventArgs> Navigating;
        public event EventHandler<NavigationEventArgs> Navigated;
        public event EventHandler<NavigationEventArgs> LoadCompleted;
        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;
        public event EventHandler<NotifyEventArgs> ScriptNotify;

        public Uri Source
        {
            get { return source; }
            set { Navigate(value); }
        }

        public void Navigate(Uri uri)
        {
            NavigatingEventArgs e = new NavigatingEventArgs { Uri = uri };
            Navigating?.Invoke(this, e);
            if (e.Cancel)
                return;
            Microsoft.Phone.StandIn.Load(uri, (final, body, error) =>
            {
                if (error != null)
                {
                    Console.WriteLine("[WebBrowser] navigation failed: " + uri + " (" + error.Message + ")");
                    NavigationFailed?.Invoke(this, new NavigationFailedEventArgs { Exception = error, Uri = uri });
                    return;
                }
                Show(final, Encoding.UTF8.GetString(body));
            });
        }

        public void NavigateToString(string html)
        {
            Dispatcher.Post(() => Show(new Uri("about:blank"), html));
        }

        void Show(Uri uri, string html)
        {
            source = uri;
            document = html;
            Navigated?.Invoke(this, new NavigationEventArgs(html, uri));
            LoadCompleted?.Invoke(this, new NavigationEventArgs(html, uri));
        }

        /// <summary>
        /// Returns the markup exactly as it was downloaded or given, where the phone's browser
        /// returns its current document.
        /// </summary>
        public string SaveToString() { return document; }

        /// <summary>there is no script engine: the call is recorded and nothing runs</summary>
        public object InvokeScript(string scriptName, params string[] args)
        {
            lastScript = scriptName + "(" + string.Join(", ", args) + ")";
            return null;
        }

        internal void OnScriptNotify(string value) { ScriptNotify?.Invoke(this, new NotifyEventArgs { Value = value }); }
    }

    public class Pivot : ListBox
    {
        public Pivot() { SelectedIndex = 0; }
        public string Title { get; set; }
    }

    public class PivotItem : ContentControl
    {
        public object Header { get; set; }
    }
}

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode { Enabled, Disabled }
    public class LaunchingEventArgs : EventArgs { }
    public class ClosingEventArgs : EventArgs { }
    public class ActivatedEventArgs : EventArgs { }
    public class DeactivatedEventArgs : EventArgs { }

    public class PhoneApplicationService
    {
        public static PhoneApplicationService Current { get; private set; }
        public PhoneApplicationService() { Current = this; }
        public IdleDetectionMode UserIdleDetectionMode { get; set; }
        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ClosingEventArgs> Closing;
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;

        internal void OnLaunching() { Launching?.Invoke(this, new LaunchingEventArgs()); }
        internal void OnClosing() { Closing?.Invoke(this, new ClosingEventArgs()); }
    }

    public interface IApplicationBar
    {
        bool IsVisible { get; set; }
        IList Buttons { get; }
        IList MenuItems { get; }
    }

    public class ApplicationBar : IApplicationBar
    {
        public bool IsVisible { get; set; } = true;
        public IList Buttons { get; } = new List<object>();
        public IList MenuItems { get; } = new List<object>();
    }

    public class ApplicationBarMenuItem
    {
        public string Text { get; set; }
        public bool IsEnabled { get; set; } = true;
        public event EventHandler Click;
        internal void OnClick() { Click?.Invoke(this, EventArgs.Empty); }
    }

    public class ApplicationBarIconButton : ApplicationBarMenuItem
    {
        public Uri IconUri { get; set; }
    }

    public static class SystemTray
    {
        public static bool IsVisible { get; set; }
    }
}

namespace Microsoft.Phone.Tasks
{
    public enum MarketplaceContentType { Applications, Music }

    public class PhoneCallTask
    {
        public string PhoneNumber { get; set; }
        public string DisplayName { get; set; }
        /// <summary>
        /// Each launcher in this stub only prints and records a line in StandIn.Shown, and none
        /// leaves the app; on the phone these tasks place the call, compose the message or open the
        /// browser or Marketplace.
        /// </summary>
        public void Show() { Microsoft.Phone.StandIn.Show("PhoneCallTask", PhoneNumber + (DisplayName != null ? " (" + DisplayName + ")" : "")); }
    }

    public class SmsComposeTask
    {
        public string To { get; set; }
        public void Show() { Microsoft.Phone.StandIn.Show("SmsComposeTask", To); }
    }

    public class EmailComposeTask
    {
        public string To { get; set; }
        public string Subject { get; set; }
        public void Show() { Microsoft.Phone.StandIn.Show("EmailComposeTask", To + (Subject != null ? " (" + Subject + ")" : "")); }
    }

    public class WebBrowserTask
    {
        public string URL { get; set; }
        public void Show() { Microsoft.Phone.StandIn.Show("WebBrowserTask", URL); }
    }

    public class MarketplaceDetailTask
    {
        public string ContentIdentifier { get; set; }
        public MarketplaceContentType ContentType { get; set; }
        public void Show() { Microsoft.Phone.StandIn.Show("MarketplaceDetailTask", (ContentIdentifier ?? "this app") + " (" + ContentType + ")"); }
    }

    public class MarketplaceSearchTask
    {
        public string SearchTerms { get; set; }
        public MarketplaceContentType ContentType { get; set; }
        public void Show() { Microsoft.Phone.StandIn.Show("MarketplaceSearchTask", SearchTerms + " (" + ContentType + ")"); }
    }

    public class MarketplaceReviewTask
    {
        public void Show() { Microsoft.Phone.StandIn.Show("MarketplaceReviewTask", "this app"); }
    }

    public class MediaPlayerLauncher
    {
        public Uri Media { get; set; }
        public void Show() { Microsoft.Phone.StandIn.Show("MediaPlayerLauncher", Media.ToString()); }
    }
}

namespace Microsoft.Phone.Marketplace
{
    /// <summary>the Marketplace's licence: unpaid, a trial. Only a test's own call may set it otherwise.</summary>
    public class LicenseInformation
    {
        internal static bool trial = true;
        public bool IsTrial() { return trial; }
    }
}

namespace Microsoft.Phone.Info
{
    public static class DeviceExtendedProperties
    {
        /// <summary>
        /// These values are fixed and the same on every run, unlike a phone, where DeviceUniqueId
        /// differs from one handset to another and the manufacturer and name are the device's own.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>
        {
            { "DeviceUniqueId", new byte[] { 7, 1, 4, 2, 8, 5, 7, 1, 4, 2, 8, 5, 7, 1, 4, 2, 8, 5, 7, 1 } },
            { "DeviceManufacturer", "Emulator" },
            { "DeviceName", "XDeviceEmulator" },
            { "DeviceFirmwareVersion", "7.0.7004.0" },
            { "DeviceHardwareVersion", "1.0.0.0" },
        };

        public static bool TryGetValue(string propertyName, out object propertyValue) { return values.TryGetValue(propertyName, out propertyValue); }
        public static object GetValue(string propertyName) { return values[propertyName]; }
    }
}

namespace Microsoft.Devices
{
    public enum DeviceType { Device, Emulator }

    public static class Environment
    {
        /// <summary>
        /// Always Emulator here, unlike Windows Phone, which reports Device when the app runs on a
        /// handset.
        /// </summary>
        public static DeviceType DeviceType { get { return DeviceType.Emulator; } }
    }
}

namespace Microsoft.Devices.Sensors
{
    public class AccelerometerReadingEventArgs : EventArgs
    {
        public double X { get; internal set; }
        public double Y { get; internal set; }
        public double Z { get; internal set; }
    }

    /// <summary>readings come from the host's tilt</summary>
    public class Accelerometer
    {
        internal static readonly List<Accelerometer> started = new List<Accelerometer>();
        public event EventHandler<AccelerometerReadingEventArgs> ReadingChanged;
        public void Start() { if (!started.Contains(this)) started.Add(this); }
        public void Stop() { started.Remove(this); }

        internal static void OnReading(double x, double y, double z)
        {
            foreach (Accelerometer a in started.ToArray())
                a.ReadingChanged?.Invoke(a, new AccelerometerReadingEventArgs { X = x, Y = y, Z = z });
        }
    }
}
