#pragma warning disable 1591

namespace smartdialer {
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
    
    
    public partial class login : Microsoft.Phone.Controls.PhoneApplicationPage {
        
        internal Microsoft.Phone.Controls.WebBrowser Browser;
        
        internal System.Windows.Controls.Border pnLoading;
        
        internal System.Windows.Controls.ProgressBar loading;
        
        internal System.Windows.Controls.Grid pnSettings;
        
        private bool _contentLoaded;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/smartdialer;component/login.xaml", System.UriKind.Relative));
            this.Browser = ((Microsoft.Phone.Controls.WebBrowser)(this.FindName("Browser")));
            this.pnLoading = ((System.Windows.Controls.Border)(this.FindName("pnLoading")));
            this.loading = ((System.Windows.Controls.ProgressBar)(this.FindName("loading")));
            this.pnSettings = ((System.Windows.Controls.Grid)(this.FindName("pnSettings")));
        }
    }
}

#pragma warning restore 1591
