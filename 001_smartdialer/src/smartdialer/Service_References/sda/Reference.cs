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
}
