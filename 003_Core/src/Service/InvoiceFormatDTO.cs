namespace RalviNia.Pda.Sidekick.Core.Service {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18058")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class InvoiceFormatDTO : BaseDTO {

        private int invoiceFormatIdField;

        private bool displaySignatureNameField;

        private bool displaySignaturePictureField;

        private bool displayCostCodeField;

        private bool displayFaciaField;

        private bool displayChannelField;

        private bool displayStockCodeField;

        private bool displayStockDescriptionField;

        private bool displayInstructionsField;

        private bool displayOriginatorField;

        private bool displaySLAConfigurationField;

        private bool displayPhotosField;

        private bool displayAbortCodeField;

        private bool displayCreatedDateField;

        public int InvoiceFormatId {
            get {
                return this.invoiceFormatIdField;
            }
            set {
                this.invoiceFormatIdField = value;
            }
        }

        public bool DisplaySignatureName {
            get {
                return this.displaySignatureNameField;
            }
            set {
                this.displaySignatureNameField = value;
            }
        }

        public bool DisplaySignaturePicture {
            get {
                return this.displaySignaturePictureField;
            }
            set {
                this.displaySignaturePictureField = value;
            }
        }

        public bool DisplayCostCode {
            get {
                return this.displayCostCodeField;
            }
            set {
                this.displayCostCodeField = value;
            }
        }

        public bool DisplayFacia {
            get {
                return this.displayFaciaField;
            }
            set {
                this.displayFaciaField = value;
            }
        }

        public bool DisplayChannel {
            get {
                return this.displayChannelField;
            }
            set {
                this.displayChannelField = value;
            }
        }

        public bool DisplayStockCode {
            get {
                return this.displayStockCodeField;
            }
            set {
                this.displayStockCodeField = value;
            }
        }

        public bool DisplayStockDescription {
            get {
                return this.displayStockDescriptionField;
            }
            set {
                this.displayStockDescriptionField = value;
            }
        }

        public bool DisplayInstructions {
            get {
                return this.displayInstructionsField;
            }
            set {
                this.displayInstructionsField = value;
            }
        }

        public bool DisplayOriginator {
            get {
                return this.displayOriginatorField;
            }
            set {
                this.displayOriginatorField = value;
            }
        }

        public bool DisplaySLAConfiguration {
            get {
                return this.displaySLAConfigurationField;
            }
            set {
                this.displaySLAConfigurationField = value;
            }
        }

        public bool DisplayPhotos {
            get {
                return this.displayPhotosField;
            }
            set {
                this.displayPhotosField = value;
            }
        }

        public bool DisplayAbortCode {
            get {
                return this.displayAbortCodeField;
            }
            set {
                this.displayAbortCodeField = value;
            }
        }

        public bool DisplayCreatedDate {
            get {
                return this.displayCreatedDateField;
            }
            set {
                this.displayCreatedDateField = value;
            }
        }
    }
}
