namespace RalviNia.Pda.Sidekick.Core.Service {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18058")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class AdHocCostDTO : BaseDTO {

        private int adHocCostIdField;

        private int adHocCostTypeIdField;

        private decimal valueField;

        private int projectIdField;

        private int jobIdField;

        private int userIdField;

        private string commentsField;

        private int creatorIdField;

        private int purchaseOrderIdField;

        private System.DateTime createdDateField;

        private System.DateTime modifiedDateField;

        private bool isDeletedField;

        private AdHocCostTypeDTO adHocCostTypeField;

        private UserDTO userField;

        private PurchaseOrderDTO purchaseOrderField;

        public int AdHocCostId {
            get {
                return this.adHocCostIdField;
            }
            set {
                this.adHocCostIdField = value;
            }
        }

        public int AdHocCostTypeId {
            get {
                return this.adHocCostTypeIdField;
            }
            set {
                this.adHocCostTypeIdField = value;
            }
        }

        public decimal Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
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

        public int JobId {
            get {
                return this.jobIdField;
            }
            set {
                this.jobIdField = value;
            }
        }

        public int UserId {
            get {
                return this.userIdField;
            }
            set {
                this.userIdField = value;
            }
        }

        public string Comments {
            get {
                return this.commentsField;
            }
            set {
                this.commentsField = value;
            }
        }

        public int CreatorId {
            get {
                return this.creatorIdField;
            }
            set {
                this.creatorIdField = value;
            }
        }

        public int PurchaseOrderId {
            get {
                return this.purchaseOrderIdField;
            }
            set {
                this.purchaseOrderIdField = value;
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

        public bool IsDeleted {
            get {
                return this.isDeletedField;
            }
            set {
                this.isDeletedField = value;
            }
        }

        public AdHocCostTypeDTO AdHocCostType {
            get {
                return this.adHocCostTypeField;
            }
            set {
                this.adHocCostTypeField = value;
            }
        }

        public UserDTO User {
            get {
                return this.userField;
            }
            set {
                this.userField = value;
            }
        }

        public PurchaseOrderDTO PurchaseOrder {
            get {
                return this.purchaseOrderField;
            }
            set {
                this.purchaseOrderField = value;
            }
        }
    }
}
