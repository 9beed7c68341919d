namespace RalviNia.Pda.Sidekick.Core.Service {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18058")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class PickListTypeDTO : BaseDTO {

        private int idField;

        private string descriptionField;

        private bool isDeletedField;

        private bool isEditableField;

        private bool createWithJobField;

        private bool createWithoutJobField;

        private bool requiresDeliveryLabelField;

        private string categoryField;

        private bool canBeLinkedToJobsField;

        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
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

        public bool IsDeleted {
            get {
                return this.isDeletedField;
            }
            set {
                this.isDeletedField = value;
            }
        }

        public bool IsEditable {
            get {
                return this.isEditableField;
            }
            set {
                this.isEditableField = value;
            }
        }

        public bool CreateWithJob {
            get {
                return this.createWithJobField;
            }
            set {
                this.createWithJobField = value;
            }
        }

        public bool CreateWithoutJob {
            get {
                return this.createWithoutJobField;
            }
            set {
                this.createWithoutJobField = value;
            }
        }

        public bool RequiresDeliveryLabel {
            get {
                return this.requiresDeliveryLabelField;
            }
            set {
                this.requiresDeliveryLabelField = value;
            }
        }

        public string Category {
            get {
                return this.categoryField;
            }
            set {
                this.categoryField = value;
            }
        }

        public bool CanBeLinkedToJobs {
            get {
                return this.canBeLinkedToJobsField;
            }
            set {
                this.canBeLinkedToJobsField = value;
            }
        }
    }
}
