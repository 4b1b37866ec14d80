/*
 * User control that pairs an inner button with an image and re-raises the button's click through
 * its own Click event, passing this control rather than the inner button as sender. Image sets the
 * inner image source, and selected switches the button border between the accent colour and white.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace smartdialer
{
    public partial class roundButton : UserControl
    {
        public event RoutedEventHandler Click;

        public roundButton()
        {
            InitializeComponent();
        }
        private ImageSource _image;

        public ImageSource Image
        {
            get { return _image; }
            set
            {
                _image = value;
                img.Source = _image;
            }
        }
        private bool _selected;

        public bool selected
        {
            get { return _selected; }
            set {
                // The accent colour is read from application resources on every set, so the brush
                // follows the current theme accent.
                btn.BorderBrush = new SolidColorBrush(value ? (Color)App.Current.Resources["PhoneAccentColor"] : Colors.White);
                _selected = value; }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            RoutedEventHandler handler = Click;
            if (handler != null)
                handler(this, e);
        }
    }
}
