/*
 * Covers the dialer's main flows on a fresh install: where the start leads, digit and letter
 * search, the contact panel's launchers, the trial gate, editing and ordering favourites,
 * remembered UI state, and the about and trial pages. Start stores the given contacts and
 * favourites, restarts the app and passes its ad, so most tests begin on MainPage. List contents
 * are read back from the screen dump with Items, and launches from the last entry in
 * StandIn.Shown.
 */
using System;
using System.Linq;
using Microsoft.Phone.Shell;
using smartdialer;
using Xunit;

namespace SmartDialer.Tests
{
    public class AppTests : PhoneTest
    {
        [Fact]
        public void StartWithNoContactsOpensLoginWhoseReturnGoesBack()
        {
            // With no stored contacts, the start goes to the login page instead of MainPage.
            Start();
            Assert.StartsWith("login", Screen());
            Do("tap pnSettings 0.1");
            Assert.StartsWith("MainPage", Screen());
            Assert.True(App.StartPageShown);
            Assert.Equal(IdleDetectionMode.Enabled, PhoneApplicationService.Current.UserIdleDetectionMode);
        }

        /// <summary>
        /// Finds the first screen line naming the ListBox and takes the lines below it that are
        /// indented deeper than it. From each of those it drops the four-character index prefix, as
        /// in "[0] ". If the list is missing, the index is -1 and the lookup throws.
        /// </summary>
        static string[] Items(string screen, string list)
        {
            string[] lines = screen.Split('\n');
            int at = Array.FindIndex(lines, l => l.Contains("ListBox " + list));
            int indent = lines[at].Length - lines[at].TrimStart().Length;
            return lines.Skip(at + 1).TakeWhile(l => l.Length - l.TrimStart().Length > indent).Select(l => l.Trim().Substring(4)).ToArray();
        }

        [Fact]
        public void DigitsMatchLetterCombinationsOfNamesAndPrefixesOfNumbers()
        {
            Start(Ann(), Bob(), Carl(), new _contact(4, "Li", "Wei", "13812345678", "") { email = "" });
            // On the keypad, 5 stands for jkl and 3 for def, so 53 spells "le" and matches Ann
            // Lee. The smartsrch line shows that spelling.
            Do("type search 53");
            Assert.Equal(new[] { "Ann Lee | +1 555 0101" }, Items(Screen(), "list"));
            Assert.Contains("smartsrch: le \n", Screen());
            // Two Backs erase both digits. 23 matches no name spelling but starts Carl's number
            // 2345, so smartsrch shows the digits themselves.
            Do("key search Back", "key search Back", "type search 23");
            Assert.Equal(new[] { "Carl Jones | 2345" }, Items(Screen(), "list"));
            Assert.Contains("smartsrch: 23 \n", Screen());
            // A full eleven-digit number still matches as a number prefix.
            Do("key search Back", "key search Back", "type search 13812345678");
            Assert.Equal(new[] { "Li Wei | 13812345678" }, Items(Screen(), "list"));
        }

        [Fact]
        public void ErasingRecomputesAndEmptyTextClears()
        {
            Start(Ann(), Bob(), Carl());
            Do("type search 53", "key search Back");
            // Erasing back to 5 recomputes the list: j, k and l match Jones, Kim and Lee, in that
            // order.
            Assert.Equal(new[] { "Carl Jones | 2345", "Bob Kim | (555) 0202", "Ann Lee | +1 555 0101" }, Items(Screen(), "list"));
            Do("key search Back");
            // Erasing the last digit empties the list and brings back the lbsearch hint.
            Assert.Empty(Items(Screen(), "list"));
            Assert.Contains("lbsearch: 输入搜索           ↓\n", Screen());
        }

        [Fact]
        public void OneLetterMatchesNameStartsAndMoreMatchInside()
        {
            Start(Ann(), Bob(), Carl());
            // srchChar switches to letters. A single l matches only where a name starts with it,
            // so Lee is found and Carl's inner l is not.
            Do("tap srchChar", "type search l");
            Assert.Equal(new[] { "Ann Lee | +1 555 0101" }, Items(Screen(), "list"));
            // Three Backs clear "lar". Two letters also match inside a name, which is how "ar"
            // finds Carl.
            Do("type search ar", "key search Back", "key search Back", "key search Back", "type search ar");
            Assert.Equal(new[] { "Carl Jones | 2345" }, Items(Screen(), "list"));
        }

        [Fact]
        public void ContactPanelLaunchesCallSmsAndMailAndBackClosesIt()
        {
            Start(Ann(), Bob());
            // Tapping a result opens its panel. Container children 2, 3 and 4 launch a call, an
            // SMS and an email.
            Do("type search 53", "tap list 0", "tap container 2");
            Assert.Equal("[PhoneCallTask] +1 555 0101 (Ann Lee)", Shown);
            Do("tap list 0", "tap container 3");
            Assert.Equal("[SmsComposeTask] +1 555 0101", Shown);
            Do("tap list 0", "tap container 4");
            Assert.Equal("[EmailComposeTask] ann@example.com", Shown);
            Do("tap list 0");
            Assert.Contains("StackPanel container", Screen());
            // Back only closes the open panel; the page stays MainPage.
            Do("back");
            Assert.StartsWith("MainPage", Screen());
            Assert.DoesNotContain("StackPanel container", Screen());
        }

        [Fact]
        public void ExpiredTrialIsSentToTheTrialPage()
        {
            Start(Ann());
            // Stores under "sew" the ticks from the test's fixed epoch to six days before today.
            // The next contact tap, on Ann via the 2 key, then goes to the trial page.
            App.settings.setSetting("sew", (DateTime.Today.AddDays(-6) - new DateTime(2010, 1, 1)).Ticks + "");
            Do("type search 2", "tap list 0");
            Assert.StartsWith("trial", Screen());
        }

        [Fact]
        public void DialsTheTypedNumber()
        {
            Start(Ann());
            Do("type search 12345", "tap btndial");
            Assert.Equal("[PhoneCallTask] 12345", Shown);
        }

        [Fact]
        public void StarredContactBecomesAFavouriteDialledByItsDefaultAction()
        {
            Start(Ann(), Bob());
            // appbar 0 opens the editing list. Bob is starred there, container 4 sets his default
            // action, and btnok saves.
            Do("tap pivot 1", "appbar 0", "set list 1 stared True", "tap container 4", "tap btnok");
            Assert.Equal(new[] { "Bob Kim | (555) 0202" }, Items(Screen(), "favorites"));
            // The saved action is 1, and tapping the favourite performs it as an SMS.
            Assert.Equal(1, new FavoriteList().Single().favaction);
            Do("tap favorites 0");
            Assert.Equal("[SmsComposeTask] (555) 0202", Shown);
        }

        [Fact]
        public void SortedOrderIsSavedOnDone()
        {
            // Favourites are keyed by last name plus number and start in order 0, 1, 2.
            Start(Ann(), Bob(), Carl(), new Favorite("Lee+1 555 0101", 0, 0), new Favorite("Kim(555) 0202", 0, 1), new Favorite("Jones2345", 0, 2));
            Do("tap pivot 1", "appbar 1", "tap favorites 2");
            // In appbar 1's sort mode, tapping a row moves it up one place, so Carl passes Bob.
            Assert.Equal(new[] { "Ann Lee | +1 555 0101", "Carl Jones | 2345", "Bob Kim | (555) 0202" }, Items(Screen(), "favorites"));
            // Moves are only on screen until btnok, so Jones keeps its stored order 2.
            Assert.Equal(2, new FavoriteList().getContact("Jones2345").order);
            // From Ann, Carl, Bob: tapping 2 gives Ann, Bob, Carl; tapping 1 gives Bob, Ann, Carl;
            // tapping 2 gives Bob, Carl, Ann.
            Do("tap favorites 2", "tap favorites 1", "tap favorites 2");
            Assert.Equal(new[] { "Bob Kim | (555) 0202", "Carl Jones | 2345", "Ann Lee | +1 555 0101" }, Items(Screen(), "favorites"));
            Do("tap btnok");
            // Saved in stored key order (Lee, Kim, Jones), the new positions read as 2, 0, 1.
            Assert.Equal(new[] { 2, 0, 1 }, new FavoriteList().Select(f => f.order));
        }

        [Fact]
        public void UnstarringRemovesTheFavourite()
        {
            Start(Ann(), new Favorite("Lee+1 555 0101", 0, 0));
            // appbar 2 opens the list where clearing the star and saving deletes the favourite
            // from storage and from the screen.
            Do("tap pivot 1", "appbar 2", "set list 0 stared False", "tap btnok");
            Assert.Empty(new FavoriteList());
            Assert.Empty(Items(Screen(), "favorites"));
        }

        [Fact]
        public void FavouriteWhoseContactIsGoneGivesTheMessage()
        {
            Start(Ann(), new Favorite("Lee+1 555 0101", 0, 0));
            Do("tap pivot 1");
            // Clearing CONTACTS after the page is shown leaves the favourite pointing at no
            // contact.
            App.CONTACTS.Clear();
            Do("tap favorites 0");
            Assert.StartsWith("[MessageBox] 该操作无法完成, 可能是因为这个联系人已更改", Shown);
        }

        [Fact]
        public void KeyboardAndPivotPageAreRememberedAtTheNextStart()
        {
            Start(Ann(), Carl());
            // Chooses the letter keyboard and pivot page 1, then leaves with back.
            Do("tap srchChar", "tap pivot 1", "back");
            Restart();
            PassAd();
            Assert.Contains("Pivot pivot: selected 1", Screen());
            // Typing l finds Lee without another srchChar tap, so the letter keyboard was kept
            // across the restart.
            Do("tap pivot 0", "type search l");
            Assert.Equal(new[] { "Ann Lee | +1 555 0101" }, Items(Screen(), "list"));
        }

        [Fact]
        public void AboutShowsTheEditionAndItsLinks()
        {
            Start(Ann());
            // Pivot 1's menu item 1 opens the about page, which shows the trial edition.
            Do("tap pivot 1", "menu 1");
            string s = Screen();
            Assert.Contains("lbedition: full (trial)", s);
            Assert.Contains("version: version 1.0.0.0", s);
            Do("tap contact", "tap log", "tap lnkMore", "tap lnkRate", "tap share");
            // The five taps launch in the same order as they are listed: mail, version web page,
            // publisher search, review, share link.
            Assert.Equal(new[] {
                "[EmailComposeTask] mail@vendor.example (About 7dialer version 1.0.0.0)",
                "[WebBrowserTask] http://vendor.example/handyscan/versions.aspx",
                "[MarketplaceSearchTask] Example Software (Applications)",
                "[MarketplaceReviewTask] this app",
                "[WebBrowserTask] http://www.facebook.com/sharer.php?u=http%3A%2F%2Fvendor.example%2F7dialer" }, Microsoft.Phone.StandIn.Shown.TakeLast(5));
            Do("tap getfull");
            Assert.StartsWith("trial", Screen());
        }

        [Fact]
        public void TrialPageBuysOnTheMarketplaceAndGoesBack()
        {
            Start(Ann());
            // Menu item 2 opens the trial page, where btnMkt launches the app's marketplace page.
            Do("tap pivot 1", "menu 2", "tap btnMkt");
            Assert.Equal("[MarketplaceDetailTask] this app (Applications)", Shown);
            Do("tap btnBack");
            Assert.StartsWith("MainPage", Screen());
        }
    }
}
