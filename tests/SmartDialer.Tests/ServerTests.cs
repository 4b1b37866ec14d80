/*
 * Drives the app's network paths end to end against the inherited `server` object: the launch-time
 * ad and licence queries, contact sync, the trial page's sale and PayPal options, order
 * registration and mail subscription. Each test sets `server` flags before `Start`, drives the
 * screens through `Do` commands, then checks the `Served` log, the `Screen` text and the static
 * state on `App`. A test that changes the flags calls `Start` again so that the launch reads the
 * new values.
 */
using System.IO.IsolatedStorage;
using System.Linq;
using Microsoft.Phone.Controls;
using smartdialer;
using Xunit;

namespace SmartDialer.Tests
{
    public class ServerTests : PhoneTest
    {
        [Fact]
        public void LaunchingTakesTheAdAndTheRefusedLicence()
        {
            server.PayPal = true;
            server.Sale = "1.99";
            Start(Ann());
            // The ad image stored on `App` has the same byte length as
            // `Internet.Server.Placeholder`.
            Assert.Equal(Internet.Server.Placeholder.Length, App.AdBitmap.bytes.Length);
            Assert.Equal(server.AdUri, App.adUri);
            Assert.True(App.PPenabled);
            Assert.Equal("1.99", App.SalePrice);
            Assert.Contains("adService.asmx http://tempuri.org/cilsah", Served);
            // The licence setting is stored as an empty string, so `hasLicense` stays false even
            // though the licence query was sent.
            Assert.Equal("", App.settings.getSetting("cil"));
            Assert.False(LicenseCheck.hasLicense());
        }

        [Fact]
        public void SyncReadsAllPagesKeepsContactsWithAPhoneAndStoresThumbnails()
        {
            Start();
            Do("tap SyncButton");
            PassAd();
            Assert.StartsWith("MainPage", Screen());
            // A request for page 2 shows that sync goes on past the first page of contacts.
            Assert.Contains("contacts?page=2", Served);
            Assert.Equal(new[] { "Ann Lee", "Bob Kim", "Carl Jones", "Eve Stone" }, new _contacts().Select(c => c.fullname));
            Assert.Equal("+86 10 5555 0105", App.CONTACTS.Last().num);
            // One thumbnail file is stored under `th/` for each of the four contacts kept.
            Assert.Equal(4, IsolatedStorageFile.GetUserStoreForApplication().GetFileNames("th/*").Length);
            Do("type search 2345");
            // Typing "2345" finds Carl Jones, and the screen shows the matched digits as "23-45".
            Assert.Contains("Carl Jones | 23-45", Screen());
        }

        [Fact]
        public void SyncFromTheMenuReplacesTheContacts()
        {
            // The seeded "Old Friend" contact must be gone after the menu sync, which shows that
            // sync replaces the stored list instead of merging into it.
            Start(new _contact(1, "Old", "Friend", "999", "") { email = "" });
            Do("tap pivot 1", "menu 0");
            Assert.StartsWith("MainPage", Screen());
            Assert.Equal(new[] { "Ann Lee", "Bob Kim", "Carl Jones", "Eve Stone" }, new _contacts().Select(c => c.fullname));
        }

        [Fact]
        public void TrialPageShowsTheSaleAndPayPalOnlyWhenTheServiceSaysSo()
        {
            Start(Ann());
            Do("tap pivot 1", "menu 2");
            // With the default flags, neither the PayPal button nor the sale price appears.
            Assert.DoesNotContain("btnPaypal", Screen());
            Assert.DoesNotContain("newPrice", Screen());
            server.PayPal = true;
            server.Sale = "2.99";
            // The app is started again so that the launch picks up the changed flags.
            Start(Ann());
            Do("tap pivot 1", "menu 2");
            Assert.Contains("newPrice: 2.99", Screen());
            Assert.Contains("newPrice2: 2.90", Screen());
            Do("tap btnPaypal");
            // The connection to PayPal is answered with 502, so the status line stays on its
            // connecting message.
            Assert.Contains("CONNECT www.paypal.com:443 -> 502", Served);
            Assert.Contains("lbstatus: 正在连接 PayPal...", Screen());
            Do("type url ads.adserver.example/landing", "key url Enter");
            Assert.Contains("url: [http://ads.adserver.example/landing]", Screen());
            Assert.DoesNotContain("Image ssl", Screen());
        }

        [Fact]
        public void OrderPageRegistersTheLicenceWhichIsRefused()
        {
            Start(Ann());
            Do("tap pivot 1", "menu 2");
            ((WebBrowser)phone.Find("browser")).NavigateToString("<html><div class=orderInfo>paid</div></html>");
            // The "screen" command lets the page that was loaded into the browser be handled; its
            // `orderInfo` div causes the registration call, which the server refuses.
            Do("screen");
            Assert.Contains("http://tempuri.org/cilger", Served);
            Assert.False(LicenseCheck.hasLicense());
            Assert.DoesNotContain("pnSuccess", Screen());
        }

        [Fact]
        public void SubscribeNeedsAnAddress()
        {
            Start(Ann());
            Do("tap pivot 1", "menu 2", "type mail nobody", "tap btnsubscribe");
            // An address without "@" sends no subscribe request.
            Assert.DoesNotContain("subscribe", Served);
            Do("type mail @example.com", "tap btnsubscribe");
            Assert.Contains("http://tempuri.org/subscribe nobody@example.com", Served);
            Assert.Equal("[MessageBox] 谢谢!", Shown);
            Do("tap btnBack", "menu 2", "type mail ann@example.com");
            int shown = Microsoft.Phone.StandIn.Shown.Count;
            System.Net.IWebProxy online = System.Net.Http.HttpClient.DefaultProxy;
            // A proxy on a closed local port makes the request fail. The `finally` block restores
            // the proxy so that later tests can reach the server.
            System.Net.Http.HttpClient.DefaultProxy = new System.Net.WebProxy("http://127.0.0.1:1");
            try { Do("tap btnsubscribe"); }
            finally { System.Net.Http.HttpClient.DefaultProxy = online; }
            // A failed subscribe shows no message box and leaves the button enabled.
            Assert.Equal(shown, Microsoft.Phone.StandIn.Shown.Count);
            Assert.True(((System.Windows.Controls.Button)phone.Find("btnsubscribe")).IsEnabled);
        }
    }
}
