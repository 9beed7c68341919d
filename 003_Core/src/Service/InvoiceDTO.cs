namespace RalviNia.Pda.Sidekick.Core.Service {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18058")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class InvoiceDTO : BaseDTO {

        private int idField;

        private string invoiceRefField;

        private int invoiceTypeIdField;

        private int clientIdField;

        private ClientDTO clientField;

        private int projectIdField;

        private ProjectDTO projectField;

        private int ownerIdField;

        private bool isLockedField;

        private System.DateTime createdDateField;

        private System.DateTime modifiedDateField;

        private System.Nullable<System.DateTime> finalisedDateField;

        private System.Nullable<System.DateTime> invoicePeriodField;

        private int invoiceFormatIdField;

        private InvoiceFormatDTO invoiceFormatField;

        private InvoiceLineDTO[] linesField;

        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }

        public string InvoiceRef {
            get {
                return this.invoiceRefField;
            }
            set {
                this.invoiceRefField = value;
            }
        }

        public int InvoiceTypeId {
            get {
                return this.invoiceTypeIdField;
            }
            set {
                this.invoiceTypeIdField = value;
            }
        }

        public int ClientId {
            get {
                return this.clientIdField;
            }
            set {
                this.clientIdField = value;
            }
        }

        public ClientDTO Client {
            get {
                return this.clientField;
            }
            set {
                this.clientField = value;
            }
        }

        public int ProjectId {
            get {
                return this.projectIdField;
            }
            set {
                this.projectIdField = value;
            }
        }

        public ProjectDTO Project {
            get {
                return this.projectField;
            }
            set {
                this.projectField = value;
            }
        }

        public int OwnerId {
            get {
                return this.ownerIdField;
            }
            set {
                this.ownerIdField = value;
            }
        }

        public bool IsLocked {
            get {
                return this.isLockedField;
            }
            set {
                this.isLockedField = value;
            }
        }

        public System.DateTime CreatedDate {
            get {
                return this.createdDateField;
            }
            set {
                this.createdDateField = value;
            }
        }

        public System.DateTime ModifiedDate {
            get {
                return this.modifiedDateField;
            }
            set {
                this.modifiedDateField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> FinalisedDate {
            get {
                return this.finalisedDateField;
            }
            set {
                this.finalisedDateField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> InvoicePeriod {
            get {
                return this.invoicePeriodField;
            }
            set {
                this.invoicePeriodField = value;
            }
        }

        public int InvoiceFormatId {
            get {
                return this.invoiceFormatIdField;
            }
            set {
                this.invoiceFormatIdField = value;
            }
        }

        public InvoiceFormatDTO InvoiceFormat {
            get {
                return this.invoiceFormatField;
            }
            set {
                this.invoiceFormatField = value;
            }
        }

        public InvoiceLineDTO[] Lines {
            get {
                return this.linesField;
            }
            set {
                this.linesField = value;
            }
        }
    }
}
