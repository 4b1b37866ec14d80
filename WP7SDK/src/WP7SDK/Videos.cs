/*
 * Holds one video's display name, used by VideoToVideoTitleConverter, and its URL as plain
 * settable strings, with no checks.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace wellaLin
{
    class Videos
    {
        private string videoName;

        public string VideoName
        {
            get { return videoName; }
            set { videoName = value; }
        }

        private string videoURL;

        public string VideoURL
        {
            get { return videoURL; }
            set { videoURL = value; }
        }

    }
}
