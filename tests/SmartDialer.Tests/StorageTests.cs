/*
 * Checks what the app keeps in isolated storage. Settings, contacts and favourites must survive a
 * fresh load, and corrupt XML must load as empty. It also checks that the trial and licence rules
 * work from stored settings. The constructor wipes the store and replaces `App.settings`, so each
 * test starts empty. Parallel runs are turned off for the assembly because every test shares the
 * static state on `App` and the one store.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using smartdialer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SmartDialer.Tests
{
    public class StorageTests
    {
        public StorageTests()
        {
            // Removing the store also drops the file behind the old settings object, so a new one
            // is created after it.
            IsolatedStorageFile.GetUserStoreForApplication().Remove();
            App.settings = new settings();
        }

        [Fact]
        public void SettingIsReadBackByAFreshLoad()
        {
            App.settings.setSetting("defKb", "0");
            App.settings.setSetting("defKb", "1");
            settings fresh = new settings();
            Assert.Equal("1", fresh.getSetting("defKb"));
            // Writing the same key twice leaves one entry, which holds the last value.
            Assert.Single(fresh);
            // A missing key returns the given default, or null when no default is passed.
            Assert.Equal("x", fresh.getSetting("absent", "x"));
            Assert.Null(fresh.getSetting("absent"));
        }

        [Fact]
        public void ContactsAndFavouritesKeepAllTheirAttributes()
        {
            new _contacts().AddAndSave(new _contact(3, "Ann", "Lee", "+1 555 0101", "3.png") { email = "ann@example.com" });
            new FavoriteList().AddAndSave(new Favorite("Lee+1 555 0101", 2, 0));

            _contact c = new _contacts().getContact(3);
            Assert.Equal(new[] { "Ann", "Lee", "+1 555 0101", "ann@example.com", "3.png" }, new[] { c.name, c.last, c.num, c.email, c._picurl });
            Favorite f = new FavoriteList().getContact("Lee+1 555 0101");
            Assert.Equal(2, f.favaction);
            Assert.Equal(0, f.order);
        }

        [Fact]
        public void CorruptContactsAndFavouritesLoadAsNone()
        {
            // Each file gets XML that is cut off inside an attribute value.
            foreach (string file in new[] { "contacts.xml", "favs.xml" })
                using (StreamWriter w = new StreamWriter(IsolatedStorageFile.GetUserStoreForApplication().CreateFile(file)))
                    w.Write("<x><cont name=\"Ann");
            Assert.Empty(new _contacts());
            Assert.Empty(new FavoriteList());
        }

        /// <summary>
        /// Stores "sew" as the tick count from 1 January 2010 to today minus `days`; for example,
        /// `days` = 5 gives the span up to the date five days ago.
        /// </summary>
        static void firstUsedDaysAgo(int days)
        {
            App.settings.setSetting("sew", (DateTime.Today.AddDays(-days) - new DateTime(2010, 1, 1)).Ticks + "");
        }

        [Fact]
        public void TrialLastsFiveDaysFromFirstUse()
        {
            // The first trial check records "sew" when it is absent, as the next assertion shows.
            Assert.True(LicenseCheck.isTrial());
            Assert.NotNull(App.settings.getSetting("sew"));
            // Five days after first use is still trial and six is not, so the trial covers up to
            // five days.
            firstUsedDaysAgo(5);
            Assert.True(LicenseCheck.isTrial());
            firstUsedDaysAgo(6);
            Assert.False(LicenseCheck.isTrial());
        }

        [Fact]
        public void LicenceOnlyFromTheDeviceId()
        {
            Assert.False(LicenseCheck.hasLicense());
            // An empty value does not count as a licence; only the device ID itself does.
            App.settings.setSetting("cil", "");
            Assert.False(LicenseCheck.hasLicense());
            App.settings.setSetting("cil", App.GetDeviceUniqueID());
            Assert.True(LicenseCheck.hasLicense());
        }
    }
}
