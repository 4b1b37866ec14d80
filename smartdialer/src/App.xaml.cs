/*
 * Holds app-wide state and starts network work at launch. The static settings, contact list and
 * favourite list load their files when the class first initializes. An unlicensed launch with a
 * network then requests ad data for the Ad page. Until an answer is stored, it also requests a
 * device check, whose result under "cil" feeds LicenseCheck.hasLicense. Helpers build the device
 * ID string and a SHA-1 hex digest.
 */
using Microsoft.Phone.Controls;
using Microsoft.Phone.Info;
using Microsoft.Phone.Marketplace;
using Microsoft.Phone.Shell;
using smartdialer.sda;
using System;
using System.IO;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;

namespace smartdialer
{
    public partial class App : Application
    {
        /// <summary>
        /// Set to true by the Ad page's Loaded handler.
        /// </summary>
        public static bool
            StartPageShown=false;
        public static settings
            settings = new settings();
        public static _contacts
            CONTACTS = new _contacts();
        public static FavoriteList
            FAVS = new FavoriteList();
        public PhoneApplicationFrame
            RootFrame { get; private set; }
        /// <summary>
        /// Filled only by a successful ad response at launch; otherwise it stays null.
        /// </summary>
        public static WriteableBitmap
            AdBitmap = null;
        public static bool
            PPenabled = false;
        /// <summary>
        /// adUri stays null until an ad arrives, and the Ad page treats null as no ad to show.
        /// </summary>
        public static string
            adUri,
            SalePrice = "";

        public App()
        {
            UnhandledException += Application_UnhandledException;
            InitializeComponent();
            InitializePhoneApplication();
        }

        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
            // A licensed install skips both the ad request and the device check below.
            if (LicenseCheck.hasLicense()) //如果已经有授权了，就不需要获取广告了
                return;
            if (!NetworkInterface.GetIsNetworkAvailable())
                return;
            adServiceSoapClient client = new adServiceSoapClient();
            client.InnerChannel.OperationTimeout = new TimeSpan(0, 0, 20);
            client.adategAsync(17, 400, LicenseCheck.getVersion());
            client.adategCompleted += (o, args) => {
                // Any error while decoding or reading the result is swallowed, so AdBitmap and
                // adUri keep their earlier values.
                try
                {
                     if (args.Result != null) {
                        byte[] b1 = args.Result;
                        // Copying the bytes into a stream and rewinding to position 0 lets
                        // SetSource decode the image from its first byte.
                        MemoryStream ms1 = new MemoryStream();
                        ms1.Write(b1, 0, b1.Length);
                        ms1.Position = 0;
                        AdBitmap = new WriteableBitmap(400, 400);
                        AdBitmap.SetSource(ms1);
                        adUri = args.uri;
                        PPenabled = args.PP;
                        SalePrice = args.sale;
                    }
                }
                catch { }
            };
            // "cil" is null only until an answer has been stored. A true answer stores this
            // device's ID, which hasLicense compares against. A false answer stores an empty
            // string, so later launches skip this call.
            if (App.settings.getSetting("cil") == null)
            {
                    try
                    {
                        client.InnerChannel.OperationTimeout = new TimeSpan(0, 0, 20);
                        client.cilsahAsync(App.GetDeviceUniqueID(), 5);
                        client.cilsahCompleted += (o, args) =>
                        {
                                if (args.Result)
                                {
                                    App.settings.setSetting("cil", App.GetDeviceUniqueID());
                                }
                                else
                                {
                                    App.settings.setSetting("cil", "");
                                }
                        };
                    }
                    catch { }
            }
        }

        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
        }

        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {}

        private void Application_Closing(object sender, ClosingEventArgs e)
        {}

        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {}

        /// <summary>
        /// Marking every unhandled exception as handled keeps the app running instead of letting it
        /// close.
        /// </summary>
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            e.Handled = true;
        }

        #region Phone application initialization

        // Avoid double-initialization
        private bool phoneApplicationInitialized = false;

        // Do not add any additional code to this method
        private void InitializePhoneApplication()
        {
            if (phoneApplicationInitialized)
                return;

            RootFrame = new PhoneApplicationFrame();
            RootFrame.Navigated += CompleteInitializePhoneApplication;

            RootFrame.NavigationFailed += RootFrame_NavigationFailed;

            phoneApplicationInitialized = true;
        }

        // Do not add any additional code to this method
        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // On the first completed navigation the frame becomes the visible root, and the
            // handler then detaches so later navigations skip it.
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }

        public static string GetDeviceUniqueID()
        {
            byte[] myDeviceID = null;
            object uniqueId;

            if (DeviceExtendedProperties.TryGetValue("DeviceUniqueId", out uniqueId))
                myDeviceID = (byte[])uniqueId;

            // This Base64 string of the raw DeviceUniqueId bytes is what gets sent to cilsahAsync
            // and stored under "cil".
            string myDeviceIDstring = Convert.ToBase64String(myDeviceID);
            return myDeviceIDstring;
        }

        /// <summary>
        /// Hashes the UTF-8 bytes with SHA-1 and writes each of the 20 hash bytes as two lowercase
        /// hex digits, so 0x0a becomes "0a". That gives 40 characters, so the final PadLeft leaves
        /// the string unchanged.
        /// </summary>
        public static string Encrypt(string strToEncrypt)
        {
            UTF8Encoding ue = new UTF8Encoding();
            byte[] bytes = ue.GetBytes(strToEncrypt);

            SHA1 sha = new SHA1Managed();
            byte[] outputb = sha.ComputeHash(bytes);
            string outStrng = "";
            for (int i = 0; i < outputb.Length; i++)
            {
                outStrng += Convert.ToString(outputb[i], 16).PadLeft(2, '0');
            }
            return outStrng.PadLeft(40, '0');
        }
        #endregion
    }
}
