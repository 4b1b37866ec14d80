#pragma warning disable 1591

namespace wellaLin {
    using System;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Automation.Peers;
    using System.Windows.Automation.Provider;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Ink;
    using System.Windows.Interop;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;
    using System.Windows.Resources;
    using System.Windows.Threading;
    using Microsoft.Phone.Controls;
    using Microsoft.Phone.Shell;
    
    
    internal partial class MMOverlayView : System.Windows.Controls.UserControl {
        
        internal System.Windows.Media.Animation.Storyboard TranslateUpAnimation;
        
        internal System.Windows.Media.Animation.Storyboard PageTurnLeftToRightAnimation;
        
        internal System.Windows.Media.Animation.Storyboard TranslateDownAnimation;
        
        internal System.Windows.Controls.Primitives.Popup OverlayPopup;
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal Microsoft.Phone.Controls.WebBrowser MMOverlayViewBrowser;
        
        internal System.Windows.Controls.MediaElement MMmediaElement;
        
        internal System.Windows.Controls.Canvas canvas1;
        
        internal System.Windows.Controls.Button button;
        
        internal System.Windows.Media.ImageBrush closeButton;
        
        private bool _contentLoaded;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/WP7SDK;component/MMOverlayView.xaml", System.UriKind.Relative));
            this.TranslateUpAnimation = ((System.Windows.Media.Animation.Storyboard)(this.FindName("TranslateUpAnimation")));
            this.PageTurnLeftToRightAnimation = ((System.Windows.Media.Animation.Storyboard)(this.FindName("PageTurnLeftToRightAnimation")));
            this.TranslateDownAnimation = ((System.Windows.Media.Animation.Storyboard)(this.FindName("TranslateDownAnimation")));
            this.OverlayPopup = ((System.Windows.Controls.Primitives.Popup)(this.FindName("OverlayPopup")));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.MMOverlayViewBrowser = ((Microsoft.Phone.Controls.WebBrowser)(this.FindName("MMOverlayViewBrowser")));
            this.MMmediaElement = ((System.Windows.Controls.MediaElement)(this.FindName("MMmediaElement")));
            this.canvas1 = ((System.Windows.Controls.Canvas)(this.FindName("canvas1")));
            this.button = ((System.Windows.Controls.Button)(this.FindName("button")));
            this.closeButton = ((System.Windows.Media.ImageBrush)(this.FindName("closeButton")));
        }
    }
}

#pragma warning restore 1591
