namespace RalviNia.Pda.Sidekick.Core.Service {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18058")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class TaskStockItemDTO : BaseDTO {

        private int taskStockItemIdField;

        private int taskIdField;

        private int stockIdField;

        private StockDTO stockField;

        private int quantityRequestedField;

        private System.Nullable<int> quantityInstalledField;

        public int TaskStockItemId {
            get {
                return this.taskStockItemIdField;
            }
            set {
                this.taskStockItemIdField = value;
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

        public int StockId {
            get {
                return this.stockIdField;
            }
            set {
                this.stockIdField = value;
            }
        }

        public StockDTO Stock {
            get {
                return this.stockField;
            }
            set {
                this.stockField = value;
            }
        }

        public int QuantityRequested {
            get {
                return this.quantityRequestedField;
            }
            set {
                this.quantityRequestedField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> QuantityInstalled {
            get {
                return this.quantityInstalledField;
            }
            set {
                this.quantityInstalledField = value;
            }
        }
    }
}
