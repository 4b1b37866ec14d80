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
    
    
    public partial class MainPage : Microsoft.Phone.Controls.PhoneApplicationPage {
        
        internal Microsoft.Phone.Controls.Pivot pivot;
        
        internal System.Windows.Controls.TextBox search;
        
        internal System.Windows.Controls.ListBox list;
        
        internal System.Windows.Controls.Grid smartbar;
        
        internal System.Windows.Controls.TextBlock lbsearch;
        
        internal System.Windows.Controls.TextBlock smartsrch;
        
        internal smartdialer.roundButton srchNum;
        
        internal smartdialer.roundButton srchChar;
        
        internal System.Windows.Controls.Button srchClose;
        
        internal System.Windows.Controls.Button btndial;
        
        internal System.Windows.Controls.ListBox favorites;
        
        internal System.Windows.Controls.Button btnok;
        
        internal System.Windows.Controls.Grid bglock;
        
        internal System.Windows.Controls.StackPanel container;
        
        private bool _contentLoaded;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/smartdialer;component/MainPage.xaml", System.UriKind.Relative));
            this.pivot = ((Microsoft.Phone.Controls.Pivot)(this.FindName("pivot")));
            this.search = ((System.Windows.Controls.TextBox)(this.FindName("search")));
            this.list = ((System.Windows.Controls.ListBox)(this.FindName("list")));
            this.smartbar = ((System.Windows.Controls.Grid)(this.FindName("smartbar")));
            this.lbsearch = ((System.Windows.Controls.TextBlock)(this.FindName("lbsearch")));
            this.smartsrch = ((System.Windows.Controls.TextBlock)(this.FindName("smartsrch")));
            this.srchNum = ((smartdialer.roundButton)(this.FindName("srchNum")));
            this.srchChar = ((smartdialer.roundButton)(this.FindName("srchChar")));
            this.srchClose = ((System.Windows.Controls.Button)(this.FindName("srchClose")));
            this.btndial = ((System.Windows.Controls.Button)(this.FindName("btndial")));
            this.favorites = ((System.Windows.Controls.ListBox)(this.FindName("favorites")));
            this.btnok = ((System.Windows.Controls.Button)(this.FindName("btnok")));
            this.bglock = ((System.Windows.Controls.Grid)(this.FindName("bglock")));
            this.container = ((System.Windows.Controls.StackPanel)(this.FindName("container")));
        }
    }
}

#pragma warning restore 1591
