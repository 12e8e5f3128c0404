namespace NorbeVio.Bll.HandymanXmlWS
{
    using System.Xml.Serialization;
    using System;
    using System.ServiceModel;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace = "http://www.zenvotor.com/WholesalerService", ConfigurationName = "HandymanXmlWS.WholeSalerServiceSoap")]
    public interface WholeSalerServiceSoap {
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://www.zenvotor.com/WholesalerService/Test", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginTest(System.AsyncCallback callback, object asyncState);
        
        Pakkseddel EndTest(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://www.zenvotor.com/WholesalerService/GetStock", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginGetStock(GetStockRequest request, System.AsyncCallback callback, object asyncState);
        
        GetStockResponse EndGetStock(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://www.zenvotor.com/WholesalerService/SendOrder", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginSendOrder(Instillinger instillinger, GrossistFtp grossistftp, Bestilling order, System.AsyncCallback callback, object asyncState);
        
        void EndSendOrder(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://www.zenvotor.com/WholesalerService/GetDeliveryNotes", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginGetDeliveryNotes(Instillinger instillinger, GrossistFtp grossistftp, System.AsyncCallback callback, object asyncState);
        
        string[] EndGetDeliveryNotes(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://www.zenvotor.com/WholesalerService/GetDeliveryNote", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginGetDeliveryNote(Instillinger instillinger, GrossistFtp grossistftp, string deliverynoteid, System.AsyncCallback callback, object asyncState);
        
        Pakkseddel EndGetDeliveryNote(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://www.zenvotor.com/WholesalerService/DeleteDeliveryNote", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginDeleteDeliveryNote(Instillinger instillinger, GrossistFtp grossistftp, string deliverynoteid, System.AsyncCallback callback, object asyncState);
        
        void EndDeleteDeliveryNote(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://www.zenvotor.com/WholesalerService/GetWarehouses", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginGetWarehouses(GetWarehousesRequest request, System.AsyncCallback callback, object asyncState);
        
        GetWarehousesResponse EndGetWarehouses(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://www.zenvotor.com/WholesalerService/GetProjects", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginGetProjects(GetProjectsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetProjectsResponse EndGetProjects(System.IAsyncResult result);
    }
}
