namespace RalviNia.Pda.Sidekick.Core.Service {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18058")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class InvoiceLineDTO : BaseDTO {

        private int invoiceLineIdField;

        private int invoiceIdField;

        private int invoiceLineTypeIdField;

        private int jobIdField;

        private int adHocCostIdField;

        private AdHocCostDTO adHocCostField;

        private JobDTO jobField;

        private decimal valueAtFinaliseField;

        public int InvoiceLineId {
            get {
                return this.invoiceLineIdField;
            }
            set {
                this.invoiceLineIdField = value;
            }
        }

        public int InvoiceId {
            get {
                return this.invoiceIdField;
            }
            set {
                this.invoiceIdField = value;
            }
        }

        public int InvoiceLineTypeId {
            get {
                return this.invoiceLineTypeIdField;
            }
            set {
                this.invoiceLineTypeIdField = value;
            }
        }

        public int JobId {
            get {
                return this.jobIdField;
            }
            set {
                this.jobIdField = value;
            }
        }

        public int AdHocCostId {
            get {
                return this.adHocCostIdField;
            }
            set {
                this.adHocCostIdField = value;
            }
        }

        public AdHocCostDTO AdHocCost {
            get {
                return this.adHocCostField;
            }
            set {
                this.adHocCostField = value;
            }
        }

        public JobDTO Job {
            get {
                return this.jobField;
            }
            set {
                this.jobField = value;
            }
        }

        public decimal ValueAtFinalise {
            get {
                return this.valueAtFinaliseField;
            }
            set {
                this.valueAtFinaliseField = value;
            }
        }
    }
}
