/*
 * Decides licence and trial status and reads the assembly version. hasLicense passes for a
 * non-trial store licence, or when the "cil" setting holds this device's ID. isTrial stores the
 * day of its first call under "sew" and counts the trial from that day.
 */
using System;
using Microsoft.Phone.Marketplace;
using Microsoft.Phone.Tasks;
using System.Reflection;
using System.ServiceModel.Channels;
using System.ServiceModel;
using smartdialer.sda;

namespace smartdialer
{
    public static class LicenseCheck
    {
        static LicenseInformation
            license = new LicenseInformation();

        /// <summary>
        /// ①非试用版/②有授权cil->true
        /// </summary>
        public static bool hasLicense()
        {
            if (!license.IsTrial())
                return true;
            string cil = App.settings.getSetting("cil");
            if (cil == App.GetDeviceUniqueID())
                return true;
            return false;
        }

        /// <summary>
        /// 是否试用版并且安装期限在5天之内
        /// </summary>
        public static bool isTrial()
        {
            DateTime d =
                App.settings.getSetting("sew",null)==null
                ? DateTime.MinValue
                : getDay(
                    App.settings.getSetting("sew"));
            if (d == DateTime.MinValue)
            {
                // The day is kept as a tick offset from the fixed base date that getDay also uses.
                // For example, a day one day past the base stores 864000000000.
                App.settings.setSetting("sew", (DateTime.Today - new DateTime(2010, 1, 1)).Ticks + "");
                return true;
            }
            // Five days after the stored day still returns true; six days gives TotalDays 6, which
            // is above 5, so it returns false.
            if ((DateTime.Today - d).TotalDays > 5)
                return false;
            else
                return true;
        }

        static DateTime getDay(string ticks)
        {
            DateTime t = new DateTime(2010, 1, 1);
            t += TimeSpan.FromTicks(System.Convert.ToInt64(ticks));
            return t;
        }

        public static void buyMarketplace()
        {
            MarketplaceDetailTask
                m = new MarketplaceDetailTask();
            m.ContentType = MarketplaceContentType.Applications;
            // A null identifier makes the store open this app's own page.
            m.ContentIdentifier = null;
            m.Show();
        }

        public static string getVersion()
        {
            string info = Assembly.GetExecutingAssembly().FullName;
            info = info.Substring(info.IndexOf("Version") + 8);
            info = info.Substring(0, info.IndexOf(","));
            return info;
        }
    }
}
