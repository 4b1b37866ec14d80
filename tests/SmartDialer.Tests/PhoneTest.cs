/*
 * Gives each test a fresh install. The constructor wipes isolated storage, rebuilds App's static
 * settings and lists, and clears the shared recorders for launches, popups, accelerometers, focus
 * and timers, which would otherwise carry over between tests. One Server, started once per
 * process, is named as both HTTP and HTTPS proxy and logs every request into a shared writer that
 * Served reads. Restart stands for a new start on what storage holds: it resets App's statics and
 * creates a new Phone.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Microsoft.Devices.Sensors;
using Internet;
using Microsoft.Phone;
using PhoneHost;
using smartdialer;

namespace SmartDialer.Tests
{
    /// <summary>runs the app on the phone stand-in, as PhoneHost does, from a new install</summary>
    public abstract class PhoneTest
    {
        protected Phone phone;
        /// <summary>
        /// Shared by every test; the server writes to it through a synchronized wrapper, and the
        /// constructor empties it.
        /// </summary>
        static readonly StringWriter log = new StringWriter();
        protected static readonly Server server = StartServer();

        /// <summary>the servers' stand-ins, reached through the proxy that the environment names, as the start does</summary>
        static Server StartServer()
        {
            Server s = new Server { Log = TextWriter.Synchronized(log) };
            // Start(0) leaves the port choice to Start, and the Port it reports is what the proxy
            // variables name.
            s.Start(0);
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + s.Port);
            Environment.SetEnvironmentVariable("https_proxy", "http://127.0.0.1:" + s.Port);
            return s;
        }

        /// <summary>the requests that the servers served</summary>
        protected static string Served { get { lock (log) return log.ToString(); } }

        protected static _contact Ann() { return new _contact(1, "Ann", "Lee", "+1 555 0101", "") { email = "ann@example.com" }; }
        protected static _contact Bob() { return new _contact(2, "Bob", "Kim", "(555) 0202", "") { email = "" }; }
        protected static _contact Carl() { return new _contact(3, "Carl", "Jones", "2345", "") { email = "" }; }

        protected PhoneTest()
        {
            lock (log) log.GetStringBuilder().Clear();
            // Rebuilt per test so that no test sees server contacts changed by another; each entry
            // is split on '|' into name, number and mail.
            server.Contacts = new[] { "Ann Lee|+1 555 0101|ann@example.com", "Bob Kim|(555) 0202|", "Carl Jones|23-45|carl@example.com", "Dora Wu||dora@example.com", "Eve Stone|+86 10 5555 0105|" }.Select(l => l.Split('|')).ToList();
            server.NoAd = server.NoFill = server.PayPal = false;
            server.Sale = "";
            // Removing the store is what makes every test a new install.
            IsolatedStorageFile.GetUserStoreForApplication().Remove();
            App.settings = new settings();
            App.CONTACTS = new _contacts();
            App.FAVS = new FavoriteList();
            StandIn.Shown.Clear();
            Popup.open.Clear();
            Accelerometer.started.Clear();
            Control.focused = null;
            // A copy of the running set is stopped, so the loop does not enumerate the set while
            // Stop acts on its members.
            lock (DispatcherTimer.running)
                DispatcherTimer.running.ToList().ForEach(t => t.Stop());
        }

        /// <summary>puts the contacts and favourites into storage, then starts the app and passes its ad</summary>
        protected void Start(params object[] stored)
        {
            Store(stored);
            Restart();
            PassAd();
        }

        protected static void Store(params object[] stored)
        {
            foreach (object o in stored)
                if (o is _contact c) App.CONTACTS.AddAndSave(c); else App.FAVS.AddAndSave((Favorite)o);
        }

        /// <summary>continue, on the ad that a start shows</summary>
        protected void PassAd()
        {
            if (phone.Page is Ad) Do("tap _continue");
            // Page is read again after the first tap, so both ad pages are passed if one leads to
            // the other.
            if (phone.Page is callAds) Do("tap LayoutRoot 0");
        }

        /// <summary>a new start of the app on what storage holds</summary>
        protected void Restart()
        {
            // These statics outlive a Phone, so they are reset before the new Phone starts the app
            // over the stored data.
            App.settings = new settings();
            App.CONTACTS = new _contacts();
            App.FAVS = new FavoriteList();
            App.StartPageShown = false;
            App.AdBitmap = null;
            App.adUri = null;
            App.PPenabled = false;
            App.SalePrice = "";
            phone = new Phone();
        }

        protected void Do(params string[] lines)
        {
            foreach (string l in lines)
                phone.Do(l);
        }

        protected string Screen()
        {
            StringWriter w = new StringWriter();
            phone.Screen(w);
            return w.ToString();
        }

        /// <summary>
        /// The newest launch or message, or null when nothing was shown.
        /// </summary>
        protected static string Shown { get { return StandIn.Shown.LastOrDefault(); } }
    }
}
