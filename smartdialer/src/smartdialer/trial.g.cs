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
    
    
    public partial class trial : Microsoft.Phone.Controls.PhoneApplicationPage {
        
        internal System.Windows.Controls.Image imgPP;
        
        internal System.Windows.Controls.TextBlock lbPP;
        
        internal System.Windows.Controls.Button btnPaypal;
        
        internal System.Windows.Controls.StackPanel newpriceline;
        
        internal System.Windows.Controls.TextBlock newPrice;
        
        internal System.Windows.Controls.StackPanel newpriceline2;
        
        internal System.Windows.Controls.TextBlock newPrice2;
        
        internal System.Windows.Controls.Grid pnPaypal;
        
        internal System.Windows.Controls.TextBox url;
        
        internal System.Windows.Controls.Image ssl;
        
        internal Microsoft.Phone.Controls.WebBrowser browser;
        
        internal System.Windows.Controls.ProgressBar bar;
        
        internal System.Windows.Controls.TextBlock lbstatus;
        
        internal System.Windows.Controls.Grid pnSuccess;
        
        internal System.Windows.Controls.TextBlock txtresult;
        
        internal System.Windows.Controls.TextBox mail;
        
        internal System.Windows.Controls.Button btnsubscribe;
        
        private bool _contentLoaded;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/smartdialer;component/trial.xaml", System.UriKind.Relative));
            this.imgPP = ((System.Windows.Controls.Image)(this.FindName("imgPP")));
            this.lbPP = ((System.Windows.Controls.TextBlock)(this.FindName("lbPP")));
            this.btnPaypal = ((System.Windows.Controls.Button)(this.FindName("btnPaypal")));
            this.newpriceline = ((System.Windows.Controls.StackPanel)(this.FindName("newpriceline")));
            this.newPrice = ((System.Windows.Controls.TextBlock)(this.FindName("newPrice")));
            this.newpriceline2 = ((System.Windows.Controls.StackPanel)(this.FindName("newpriceline2")));
            this.newPrice2 = ((System.Windows.Controls.TextBlock)(this.FindName("newPrice2")));
            this.pnPaypal = ((System.Windows.Controls.Grid)(this.FindName("pnPaypal")));
            this.url = ((System.Windows.Controls.TextBox)(this.FindName("url")));
            this.ssl = ((System.Windows.Controls.Image)(this.FindName("ssl")));
            this.browser = ((Microsoft.Phone.Controls.WebBrowser)(this.FindName("browser")));
            this.bar = ((System.Windows.Controls.ProgressBar)(this.FindName("bar")));
            this.lbstatus = ((System.Windows.Controls.TextBlock)(this.FindName("lbstatus")));
            this.pnSuccess = ((System.Windows.Controls.Grid)(this.FindName("pnSuccess")));
            this.txtresult = ((System.Windows.Controls.TextBlock)(this.FindName("txtresult")));
            this.mail = ((System.Windows.Controls.TextBox)(this.FindName("mail")));
            this.btnsubscribe = ((System.Windows.Controls.Button)(this.FindName("btnsubscribe")));
        }
    }
}

#pragma warning restore 1591
