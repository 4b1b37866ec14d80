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
    
    
    public partial class about : Microsoft.Phone.Controls.PhoneApplicationPage {
        
        internal System.Windows.Controls.TextBlock lbedition;
        
        internal System.Windows.Controls.TextBlock version;
        
        internal System.Windows.Controls.TextBlock getfull;
        
        private bool _contentLoaded;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/smartdialer;component/about.xaml", System.UriKind.Relative));
            this.lbedition = ((System.Windows.Controls.TextBlock)(this.FindName("lbedition")));
            this.version = ((System.Windows.Controls.TextBlock)(this.FindName("version")));
            this.getfull = ((System.Windows.Controls.TextBlock)(this.FindName("getfull")));
        }
    }
}

#pragma warning restore 1591
