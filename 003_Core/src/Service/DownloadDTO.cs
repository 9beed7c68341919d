namespace RalviNia.Pda.Sidekick.Core.Service {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18058")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class DownloadDTO : BaseDTO {

        private JobDTO[] jobsField;

        private OrderDefinitionDTO[] orderDefinitionsField;

        private GaltatiaStoreItemDTO[] storeItemsField;

        private QuestionFindReplaceDTO[] questionFindReplaceField;

        private QuestionPrePopulationDTO[] prePopulatedQuestionsField;

        public JobDTO[] Jobs {
            get {
                return this.jobsField;
            }
            set {
                this.jobsField = value;
            }
        }

        public OrderDefinitionDTO[] OrderDefinitions {
            get {
                return this.orderDefinitionsField;
            }
            set {
                this.orderDefinitionsField = value;
            }
        }

        public GaltatiaStoreItemDTO[] StoreItems {
            get {
                return this.storeItemsField;
            }
            set {
                this.storeItemsField = value;
            }
        }

        public QuestionFindReplaceDTO[] QuestionFindReplace {
            get {
                return this.questionFindReplaceField;
            }
            set {
                this.questionFindReplaceField = value;
            }
        }

        public QuestionPrePopulationDTO[] PrePopulatedQuestions {
            get {
                return this.prePopulatedQuestionsField;
            }
            set {
                this.prePopulatedQuestionsField = value;
            }
        }
    }
}
