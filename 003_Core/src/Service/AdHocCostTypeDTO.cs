namespace RalviNia.Pda.Sidekick.Core.Service {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18058")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class AdHocCostTypeDTO : BaseDTO {

        private int adHocCostTypeIdField;

        private string refField;

        private string descriptionField;

        private decimal minimumValueField;

        private decimal maximumValueField;

        public int AdHocCostTypeId {
            get {
                return this.adHocCostTypeIdField;
            }
            set {
                this.adHocCostTypeIdField = value;
            }
        }

        public string Ref {
            get {
                return this.refField;
            }
            set {
                this.refField = value;
            }
        }

        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }

        public decimal MinimumValue {
            get {
                return this.minimumValueField;
            }
            set {
                this.minimumValueField = value;
            }
        }

        public decimal MaximumValue {
            get {
                return this.maximumValueField;
            }
            set {
                this.maximumValueField = value;
            }
        }
    }
}
