namespace smartdialer.sda {
    using System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="sda.adServiceSoap")]
    public interface adServiceSoap {
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/getAd", ReplyAction="*")]
        System.IAsyncResult BegingetAd(smartdialer.sda.getAdRequest request, System.AsyncCallback callback, object asyncState);
        
        smartdialer.sda.getAdResponse EndgetAd(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/dateg", ReplyAction="*")]
        System.IAsyncResult Begindateg(smartdialer.sda.dategRequest request, System.AsyncCallback callback, object asyncState);
        
        smartdialer.sda.dategResponse Enddateg(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/adateg", ReplyAction="*")]
        System.IAsyncResult Beginadateg(smartdialer.sda.adategRequest request, System.AsyncCallback callback, object asyncState);
        
        smartdialer.sda.adategResponse Endadateg(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/cilsah", ReplyAction="*")]
        System.IAsyncResult Begincilsah(smartdialer.sda.cilsahRequest request, System.AsyncCallback callback, object asyncState);
        
        smartdialer.sda.cilsahResponse Endcilsah(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/cilger", ReplyAction="*")]
        System.IAsyncResult Begincilger(smartdialer.sda.cilgerRequest request, System.AsyncCallback callback, object asyncState);
        
        smartdialer.sda.cilgerResponse Endcilger(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/subscribe", ReplyAction="*")]
        System.IAsyncResult Beginsubscribe(smartdialer.sda.subscribeRequest request, System.AsyncCallback callback, object asyncState);
        
        smartdialer.sda.subscribeResponse Endsubscribe(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/trckcehc", ReplyAction="*")]
        System.IAsyncResult Begintrckcehc(smartdialer.sda.trckcehcRequest request, System.AsyncCallback callback, object asyncState);
        
        smartdialer.sda.trckcehcResponse Endtrckcehc(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/trcger", ReplyAction="*")]
        System.IAsyncResult Begintrcger(smartdialer.sda.trcgerRequest request, System.AsyncCallback callback, object asyncState);
        
        smartdialer.sda.trcgerResponse Endtrcger(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/trcesu", ReplyAction="*")]
        System.IAsyncResult Begintrcesu(smartdialer.sda.trcesuRequest request, System.AsyncCallback callback, object asyncState);
        
        smartdialer.sda.trcesuResponse Endtrcesu(System.IAsyncResult result);
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getAd", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class getAdRequest {
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getAdResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class getAdResponse {
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="dateg", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class dategRequest {
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="dategResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class dategResponse {
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="adateg", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class adategRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public int app;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public int size;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string ver;
        
        public adategRequest() {
        }
        
        public adategRequest(int app, int size, string ver) {
            this.app = app;
            this.size = size;
            this.ver = ver;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="adategResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class adategResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public byte[] adategResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string uri;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public bool PP;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string sale;
        
        public adategResponse() {
        }
        
        public adategResponse(byte[] adategResult, string uri, bool PP, string sale) {
            this.adategResult = adategResult;
            this.uri = uri;
            this.PP = PP;
            this.sale = sale;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="cilsah", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class cilsahRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string devid;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public int app;
        
        public cilsahRequest() {
        }
        
        public cilsahRequest(string devid, int app) {
            this.devid = devid;
            this.app = app;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="cilsahResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class cilsahResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public bool cilsahResult;
        
        public cilsahResponse() {
        }
        
        public cilsahResponse(bool cilsahResult) {
            this.cilsahResult = cilsahResult;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="cilger", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class cilgerRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string devid;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public int app;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string cil;
        
        public cilgerRequest() {
        }
        
        public cilgerRequest(string devid, int app, string cil) {
            this.devid = devid;
            this.app = app;
            this.cil = cil;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="cilgerResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class cilgerResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public bool cilgerResult;
        
        public cilgerResponse() {
        }
        
        public cilgerResponse(bool cilgerResult) {
            this.cilgerResult = cilgerResult;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="subscribe", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class subscribeRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string devid;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public int app;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string mail;
        
        public subscribeRequest() {
        }
        
        public subscribeRequest(string devid, int app, string mail) {
            this.devid = devid;
            this.app = app;
            this.mail = mail;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="subscribeResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class subscribeResponse {
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="trckcehc", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class trckcehcRequest {
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="trckcehcResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class trckcehcResponse {
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="trcger", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class trcgerRequest {
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="trcgerResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class trcgerResponse {
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="trcesu", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class trcesuRequest {
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="trcesuResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class trcesuResponse {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class adategCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public adategCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public byte[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }
        
        public string uri {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }
        
        public bool PP {
            get {
                base.RaiseExceptionIfNecessary();
                return ((bool)(this.results[2]));
            }
        }
        
        public string sale {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[3]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class cilsahCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public cilsahCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public bool Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class cilgerCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public cilgerCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public bool Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class adServiceSoapClient : System.ServiceModel.ClientBase<smartdialer.sda.adServiceSoap> {
        
        public adServiceSoapClient() : 
                base(new System.ServiceModel.BasicHttpBinding() { MaxReceivedMessageSize = 2147483647 }, new System.ServiceModel.EndpointAddress("http://vendor.example/adService.asmx")) {
        }
        
        public event System.EventHandler<adategCompletedEventArgs> adategCompleted;
        
        public void adategAsync(int app, int size, string ver) {
            base.InvokeAsync(this.OnBeginadateg, new object[] {
                        app, size, ver}, this.OnEndadateg, this.OnadategCompleted, null);
        }
        
        private System.IAsyncResult OnBeginadateg(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return base.Channel.Beginadateg(new smartdialer.sda.adategRequest(((int)(inValues[0])), ((int)(inValues[1])), ((string)(inValues[2]))), callback, asyncState);
        }
        
        private object[] OnEndadateg(System.IAsyncResult result) {
            smartdialer.sda.adategResponse retVal = base.Channel.Endadateg(result);
            return new object[] {
                    retVal.adategResult, retVal.uri, retVal.PP, retVal.sale};
        }
        
        private void OnadategCompleted(object state) {
            if ((this.adategCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.adategCompleted(this, new adategCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public event System.EventHandler<cilsahCompletedEventArgs> cilsahCompleted;
        
        public void cilsahAsync(string devid, int app) {
            base.InvokeAsync(this.OnBegincilsah, new object[] {
                        devid, app}, this.OnEndcilsah, this.OncilsahCompleted, null);
        }
        
        private System.IAsyncResult OnBegincilsah(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return base.Channel.Begincilsah(new smartdialer.sda.cilsahRequest(((string)(inValues[0])), ((int)(inValues[1]))), callback, asyncState);
        }
        
        private object[] OnEndcilsah(System.IAsyncResult result) {
            smartdialer.sda.cilsahResponse retVal = base.Channel.Endcilsah(result);
            return new object[] {
                    retVal.cilsahResult};
        }
        
        private void OncilsahCompleted(object state) {
            if ((this.cilsahCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.cilsahCompleted(this, new cilsahCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public event System.EventHandler<cilgerCompletedEventArgs> cilgerCompleted;
        
        public void cilgerAsync(string devid, int app, string cil) {
            base.InvokeAsync(this.OnBegincilger, new object[] {
                        devid, app, cil}, this.OnEndcilger, this.OncilgerCompleted, null);
        }
        
        private System.IAsyncResult OnBegincilger(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return base.Channel.Begincilger(new smartdialer.sda.cilgerRequest(((string)(inValues[0])), ((int)(inValues[1])), ((string)(inValues[2]))), callback, asyncState);
        }
        
        private object[] OnEndcilger(System.IAsyncResult result) {
            smartdialer.sda.cilgerResponse retVal = base.Channel.Endcilger(result);
            return new object[] {
                    retVal.cilgerResult};
        }
        
        private void OncilgerCompleted(object state) {
            if ((this.cilgerCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.cilgerCompleted(this, new cilgerCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> subscribeCompleted;
        
        public void subscribeAsync(string devid, int app, string mail) {
            base.InvokeAsync(this.OnBeginsubscribe, new object[] {
                        devid, app, mail}, this.OnEndsubscribe, this.OnsubscribeCompleted, null);
        }
        
        private System.IAsyncResult OnBeginsubscribe(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return base.Channel.Beginsubscribe(new smartdialer.sda.subscribeRequest(((string)(inValues[0])), ((int)(inValues[1])), ((string)(inValues[2]))), callback, asyncState);
        }
        
        private object[] OnEndsubscribe(System.IAsyncResult result) {
            base.Channel.Endsubscribe(result);
            return null;
        }
        
        private void OnsubscribeCompleted(object state) {
            if ((this.subscribeCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.subscribeCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
    }
}
