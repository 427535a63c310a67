using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Jalmevo.TTC.DocEngine.Model
{
    [Serializable]
    [DebuggerStepThrough]
    [XmlRoot(Namespace = "", IsNullable = false)]
    [GeneratedCode("xsd", "2.0.50727.42")]
    [DesignerCategory("code")]
    public class MetaInfoCatalog
    {
        private MetaInfo[] metaInfoField;

        [XmlElement("MetaInfo")]
        public MetaInfo[] MetaInfo
        {
            get { return metaInfoField; }
            set { metaInfoField = value; }
        }
    }

    [Serializable]
    [DesignerCategory("code")]
    [GeneratedCode("xsd", "2.0.50727.42")]
    [DebuggerStepThrough]
    public class MetaInfo
    {
        private string metaInfoNameField;

        private string fileNameField;

        public string MetaInfoName
        {
            get { return metaInfoNameField; }
            set { metaInfoNameField = value; }
        }

        public string FileName
        {
            get { return fileNameField; }
            set { fileNameField = value; }
        }
    }
}
