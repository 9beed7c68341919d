namespace RalviNia.Pda.Sidekick.Core.Service {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18058")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class StockKitDTO : BaseDTO {

        private int idField;

        private int kitStockIdField;

        private int partStockIdField;

        private int quantityField;

        private StockDTO kitField;

        private StockDTO partField;

        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }

        public int KitStockId {
            get {
                return this.kitStockIdField;
            }
            set {
                this.kitStockIdField = value;
            }
        }

        public int PartStockId {
            get {
                return this.partStockIdField;
            }
            set {
                this.partStockIdField = value;
            }
        }

        public int Quantity {
            get {
                return this.quantityField;
            }
            set {
                this.quantityField = value;
            }
        }

        public StockDTO Kit {
            get {
                return this.kitField;
            }
            set {
                this.kitField = value;
            }
        }

        public StockDTO Part {
            get {
                return this.partField;
            }
            set {
                this.partField = value;
            }
        }
    }
}
