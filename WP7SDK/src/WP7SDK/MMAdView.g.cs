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
    using System.Windows.Shapes;
    using System.Windows.Threading;
    using Microsoft.Phone.Controls;
    using Microsoft.Phone.Shell;
    
    
    public partial class MMAdView : System.Windows.Controls.UserControl {
        
        internal Microsoft.Phone.Controls.WebBrowser MMAdViewBrowser;
        
        private bool _contentLoaded;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/WP7SDK;component/MMAdView.xaml", System.UriKind.Relative));
            this.MMAdViewBrowser = ((Microsoft.Phone.Controls.WebBrowser)(this.FindName("MMAdViewBrowser")));
        }
    }
}

#pragma warning restore 1591
