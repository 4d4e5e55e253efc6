namespace SmartMultiTap.IEEE1888
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://soap.fiap.org/", ConfigurationName="IEEE1888.FIAPServiceSoap")]
    public interface FIAPServiceSoap
    {
        [System.ServiceModel.OperationContractAttribute(Action="http://soap.fiap.org/query", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SmartMultiTap.IEEE1888.queryResponse query(SmartMultiTap.IEEE1888.queryRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="http://soap.fiap.org/data", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SmartMultiTap.IEEE1888.dataResponse data(SmartMultiTap.IEEE1888.dataRequest request);
    }
}
