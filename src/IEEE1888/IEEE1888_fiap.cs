using System.ComponentModel;
using System.Diagnostics;
using System.ServiceModel;
using System.Xml.Serialization;
using System.CodeDom.Compiler;

namespace SmartMultiTap.IEEE1888
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="queryRQ", WrapperNamespace="http://soap.fiap.org/", IsWrapped=true)]
    public class queryRequest
    {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://gutp.jp/fiap/2009/11/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://gutp.jp/fiap/2009/11/")]
        public SmartMultiTap.IEEE1888.transport transport;

        public queryRequest()
        {
        }

        public queryRequest(SmartMultiTap.IEEE1888.transport transport)
        {
            this.transport = transport;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="queryRS", WrapperNamespace="http://soap.fiap.org/", IsWrapped=true)]
    public class queryResponse
    {
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://gutp.jp/fiap/2009/11/")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://gutp.jp/fiap/2009/11/", Order=0)]
        public SmartMultiTap.IEEE1888.transport transport;

        public queryResponse()
        {
        }

        public queryResponse(SmartMultiTap.IEEE1888.transport transport)
        {
            this.transport = transport;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="dataRQ", WrapperNamespace="http://soap.fiap.org/", IsWrapped=true)]
    public class dataRequest
    {
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://gutp.jp/fiap/2009/11/")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://gutp.jp/fiap/2009/11/", Order=0)]
        public SmartMultiTap.IEEE1888.transport transport;

        public dataRequest()
        {
        }

        public dataRequest(SmartMultiTap.IEEE1888.transport transport)
        {
            this.transport = transport;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="dataRS", WrapperNamespace="http://soap.fiap.org/", IsWrapped=true)]
    public class dataResponse
    {
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://gutp.jp/fiap/2009/11/")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://gutp.jp/fiap/2009/11/", Order=0)]
        public SmartMultiTap.IEEE1888.transport transport;

        public dataResponse()
        {
        }

        public dataResponse(SmartMultiTap.IEEE1888.transport transport)
        {
            this.transport = transport;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class FIAPServiceSoapClient : System.ServiceModel.ClientBase<SmartMultiTap.IEEE1888.FIAPServiceSoap>, SmartMultiTap.IEEE1888.FIAPServiceSoap
    {
        public FIAPServiceSoapClient()
        {
        }

        public FIAPServiceSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
        }

        public FIAPServiceSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public FIAPServiceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public FIAPServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SmartMultiTap.IEEE1888.queryResponse SmartMultiTap.IEEE1888.FIAPServiceSoap.query(SmartMultiTap.IEEE1888.queryRequest request)
        {
            return base.Channel.query(request);
        }

        public void query(ref SmartMultiTap.IEEE1888.transport transport)
        {
            SmartMultiTap.IEEE1888.queryRequest inValue = new SmartMultiTap.IEEE1888.queryRequest();
            inValue.transport = transport;
            SmartMultiTap.IEEE1888.queryResponse retVal = ((SmartMultiTap.IEEE1888.FIAPServiceSoap)(this)).query(inValue);
            transport = retVal.transport;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SmartMultiTap.IEEE1888.dataResponse SmartMultiTap.IEEE1888.FIAPServiceSoap.data(SmartMultiTap.IEEE1888.dataRequest request)
        {
            return base.Channel.data(request);
        }

        public void data(ref SmartMultiTap.IEEE1888.transport transport)
        {
            SmartMultiTap.IEEE1888.dataRequest inValue = new SmartMultiTap.IEEE1888.dataRequest();
            inValue.transport = transport;
            SmartMultiTap.IEEE1888.dataResponse retVal = ((SmartMultiTap.IEEE1888.FIAPServiceSoap)(this)).data(inValue);
            transport = retVal.transport;
        }
    }
}
