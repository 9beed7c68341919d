namespace RalviNia.Pda.Sidekick.Core.Service {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18058")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class TaskDTO : BaseDTO {

        private int idField;

        private int typeIdField;

        private string typeField;

        private int jobIdField;

        private string engineerCommentsField;

        private System.Nullable<System.DateTime> startDateField;

        private System.Nullable<System.DateTime> finishDateField;

        private bool photoTakenField;

        private int taskOrderField;

        private string instructionsField;

        private bool mandatoryField;

        private bool actionedField;

        private bool signatureRequiredField;

        private string xmlFromPdaField;

        private System.Nullable<int> miniQuestionnaireIdField;

        private System.Nullable<int> estimatedTimeField;

        private TaskFileDTO[] taskFilesField;

        private TaskStockItemDTO[] taskStockItemsField;

        private JobDTO jobField;

        private TaskTypeDTO taskTypeField;

        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }

        public int TypeId {
            get {
                return this.typeIdField;
            }
            set {
                this.typeIdField = value;
            }
        }

        public string Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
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

        public string EngineerComments {
            get {
                return this.engineerCommentsField;
            }
            set {
                this.engineerCommentsField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> StartDate {
            get {
                return this.startDateField;
            }
            set {
                this.startDateField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> FinishDate {
            get {
                return this.finishDateField;
            }
            set {
                this.finishDateField = value;
            }
        }

        public bool PhotoTaken {
            get {
                return this.photoTakenField;
            }
            set {
                this.photoTakenField = value;
            }
        }

        public int TaskOrder {
            get {
                return this.taskOrderField;
            }
            set {
                this.taskOrderField = value;
            }
        }

        public string Instructions {
            get {
                return this.instructionsField;
            }
            set {
                this.instructionsField = value;
            }
        }

        public bool Mandatory {
            get {
                return this.mandatoryField;
            }
            set {
                this.mandatoryField = value;
            }
        }

        public bool Actioned {
            get {
                return this.actionedField;
            }
            set {
                this.actionedField = value;
            }
        }

        public bool SignatureRequired {
            get {
                return this.signatureRequiredField;
            }
            set {
                this.signatureRequiredField = value;
            }
        }

        public string XmlFromPda {
            get {
                return this.xmlFromPdaField;
            }
            set {
                this.xmlFromPdaField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> MiniQuestionnaireId {
            get {
                return this.miniQuestionnaireIdField;
            }
            set {
                this.miniQuestionnaireIdField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> EstimatedTime {
            get {
                return this.estimatedTimeField;
            }
            set {
                this.estimatedTimeField = value;
            }
        }

        public TaskFileDTO[] TaskFiles {
            get {
                return this.taskFilesField;
            }
            set {
                this.taskFilesField = value;
            }
        }

        public TaskStockItemDTO[] TaskStockItems {
            get {
                return this.taskStockItemsField;
            }
            set {
                this.taskStockItemsField = value;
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

        public TaskTypeDTO TaskType {
            get {
                return this.taskTypeField;
            }
            set {
                this.taskTypeField = value;
            }
        }
    }
}
