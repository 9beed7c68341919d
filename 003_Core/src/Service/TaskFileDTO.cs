namespace RalviNia.Pda.Sidekick.Core.Service {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18058")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class TaskFileDTO : BaseDTO {

        private int taskFileIdField;

        private int taskIdField;

        private int typeIdField;

        private string pathField;

        private string extensionField;

        private string staticUrlField;

        private string commentsField;

        private string metaDataField;

        private bool isDeletedField;

        private string filenameField;

        private string fileCommentsField;

        private System.DateTime lastModifiedField;

        private System.Nullable<int> keyValueIdField;

        private string nameField;

        private string roleField;

        private string fileBase64Field;

        private byte[] fileDataField;

        public int TaskFileId {
            get {
                return this.taskFileIdField;
            }
            set {
                this.taskFileIdField = value;
            }
        }

        public int TaskId {
            get {
                return this.taskIdField;
            }
            set {
                this.taskIdField = value;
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

        public string Path {
            get {
                return this.pathField;
            }
            set {
                this.pathField = value;
            }
        }

        public string Extension {
            get {
                return this.extensionField;
            }
            set {
                this.extensionField = value;
            }
        }

        public string StaticUrl {
            get {
                return this.staticUrlField;
            }
            set {
                this.staticUrlField = value;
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

        public string MetaData {
            get {
                return this.metaDataField;
            }
            set {
                this.metaDataField = value;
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

        public string Filename {
            get {
                return this.filenameField;
            }
            set {
                this.filenameField = value;
            }
        }

        public string FileComments {
            get {
                return this.fileCommentsField;
            }
            set {
                this.fileCommentsField = value;
            }
        }

        public System.DateTime LastModified {
            get {
                return this.lastModifiedField;
            }
            set {
                this.lastModifiedField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> KeyValueId {
            get {
                return this.keyValueIdField;
            }
            set {
                this.keyValueIdField = value;
            }
        }

        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }

        public string Role {
            get {
                return this.roleField;
            }
            set {
                this.roleField = value;
            }
        }

        public string FileBase64 {
            get {
                return this.fileBase64Field;
            }
            set {
                this.fileBase64Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] FileData {
            get {
                return this.fileDataField;
            }
            set {
                this.fileDataField = value;
            }
        }
    }
}
