namespace XMLInterface.Qry.GetDocByLayout {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class RK7Query {
        
        private RK7CMD rK7CMDField;
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RK7CMD RK7CMD {
            get {
                return this.rK7CMDField;
            }
            set {
                this.rK7CMDField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class RK7CMD {
        private string cMDField;
        
        private string receiptNumField;
        
        private string visitField;
        
        private string orderIdentField;
        
        private string orderNameField;
        
        private string layoutCodeField;
        
        private string layoutFiltersField;
        
        private string dataSourceParamsField;

        private string textReportField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CMD {
            get {
                return this.cMDField;
            }
            set {
                this.cMDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        public string ReceiptNum {
            get {
                return this.receiptNumField;
            }
            set {
                this.receiptNumField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        public string Visit {
            get {
                return this.visitField;
            }
            set {
                this.visitField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        public string OrderIdent {
            get {
                return this.orderIdentField;
            }
            set {
                this.orderIdentField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string OrderName {
            get {
                return this.orderNameField;
            }
            set {
                this.orderNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        public string LayoutCode {
            get {
                return this.layoutCodeField;
            }
            set {
                this.layoutCodeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string LayoutFilters {
            get {
                return this.layoutFiltersField;
            }
            set {
                this.layoutFiltersField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DataSourceParams {
            get {
                return this.dataSourceParamsField;
            }
            set {
                this.dataSourceParamsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TextReport{
            get {
                return this.textReportField;
            }
            set {
                this.textReportField = value;
            }
        }

	public RK7CMD() {
            this.cMDField = "GetDocByLayout";
        }
    }
}
