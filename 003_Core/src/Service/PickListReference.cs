namespace RalviNia.Pda.Sidekick.Core.Service {
    using System.Diagnostics;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18058")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class EmailDTO : BaseDTO {
        
        private int idField;
        
        private string subjectField;
        
        private string bodyField;
        
        private string fromField;
        
        private MailPriority priorityField;
        
        private System.DateTime targetSendDateField;
        
        private System.Nullable<System.DateTime> sentDateField;
        
        private string replyToField;
        
        private string[] toField;
        
        private string[] ccField;
        
        private string[] bCCField;
        
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public string Subject {
            get {
                return this.subjectField;
            }
            set {
                this.subjectField = value;
            }
        }
        
        public string Body {
            get {
                return this.bodyField;
            }
            set {
                this.bodyField = value;
            }
        }
        
        public string From {
            get {
                return this.fromField;
            }
            set {
                this.fromField = value;
            }
        }
        
        public MailPriority Priority {
            get {
                return this.priorityField;
            }
            set {
                this.priorityField = value;
            }
        }
        
        public System.DateTime TargetSendDate {
            get {
                return this.targetSendDateField;
            }
            set {
                this.targetSendDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> SentDate {
            get {
                return this.sentDateField;
            }
            set {
                this.sentDateField = value;
            }
        }
        
        public string ReplyTo {
            get {
                return this.replyToField;
            }
            set {
                this.replyToField = value;
            }
        }
        
        public string[] To {
            get {
                return this.toField;
            }
            set {
                this.toField = value;
            }
        }
        
        public string[] CC {
            get {
                return this.ccField;
            }
            set {
                this.ccField = value;
            }
        }
        
        public string[] BCC {
            get {
                return this.bCCField;
            }
            set {
                this.bCCField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18058")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class PickListNotificationDTO : BaseDTO {
        
        private int idField;
        
        private int pickListIdField;
        
        private int pickListStatusIdField;
        
        private int emailIdField;
        
        private EmailDTO emailField;
        
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public int PickListId {
            get {
                return this.pickListIdField;
            }
            set {
                this.pickListIdField = value;
            }
        }
        
        public int PickListStatusId {
            get {
                return this.pickListStatusIdField;
            }
            set {
                this.pickListStatusIdField = value;
            }
        }
        
        public int EmailId {
            get {
                return this.emailIdField;
            }
            set {
                this.emailIdField = value;
            }
        }
        
        public EmailDTO Email {
            get {
                return this.emailField;
            }
            set {
                this.emailField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18058")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class CourierPackageConfigDTO : BaseDTO {
        
        private int idField;
        
        private int courierIdField;
        
        private string nameField;
        
        private string descriptionField;
        
        private int packageTypeIdField;
        
        private System.Nullable<int> minimumHeightField;
        
        private System.Nullable<int> maximumHeightField;
        
        private System.Nullable<int> minimumDimensionsField;
        
        private System.Nullable<int> maximumDimensionsField;
        
        private System.Nullable<decimal> minimumWeightField;
        
        private System.Nullable<decimal> maximumWeightField;
        
        private bool isRetiredField;
        
        private bool autoLabelPrintField;
        
        private string courierCodeField;
        
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public int CourierId {
            get {
                return this.courierIdField;
            }
            set {
                this.courierIdField = value;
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
        
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        public int PackageTypeId {
            get {
                return this.packageTypeIdField;
            }
            set {
                this.packageTypeIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> MinimumHeight {
            get {
                return this.minimumHeightField;
            }
            set {
                this.minimumHeightField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> MaximumHeight {
            get {
                return this.maximumHeightField;
            }
            set {
                this.maximumHeightField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> MinimumDimensions {
            get {
                return this.minimumDimensionsField;
            }
            set {
                this.minimumDimensionsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> MaximumDimensions {
            get {
                return this.maximumDimensionsField;
            }
            set {
                this.maximumDimensionsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> MinimumWeight {
            get {
                return this.minimumWeightField;
            }
            set {
                this.minimumWeightField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> MaximumWeight {
            get {
                return this.maximumWeightField;
            }
            set {
                this.maximumWeightField = value;
            }
        }
        
        public bool IsRetired {
            get {
                return this.isRetiredField;
            }
            set {
                this.isRetiredField = value;
            }
        }
        
        public bool AutoLabelPrint {
            get {
                return this.autoLabelPrintField;
            }
            set {
                this.autoLabelPrintField = value;
            }
        }
        
        public string CourierCode {
            get {
                return this.courierCodeField;
            }
            set {
                this.courierCodeField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18058")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class CourierDTO : BaseDTO {
        
        private int idField;
        
        private string refField;
        
        private string descriptionField;
        
        private bool isRetiredField;
        
        private bool autoLabelPrintingField;
        
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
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
        
        public bool IsRetired {
            get {
                return this.isRetiredField;
            }
            set {
                this.isRetiredField = value;
            }
        }
        
        public bool AutoLabelPrinting {
            get {
                return this.autoLabelPrintingField;
            }
            set {
                this.autoLabelPrintingField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18058")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class ConsignmentDTO : BaseDTO {
        
        private int idField;
        
        private string referenceField;
        
        private System.Nullable<int> courierIdField;
        
        private string commentsField;
        
        private System.Nullable<System.DateTime> dispatchedDateField;
        
        private System.Nullable<int> packageTypeIdField;
        
        private System.Nullable<int> packageQuantityField;
        
        private System.Nullable<decimal> packageWeightField;
        
        private System.Nullable<int> packageLengthField;
        
        private System.Nullable<int> packageWidthField;
        
        private System.Nullable<int> packageHeightField;
        
        private System.Nullable<int> statusIdField;
        
        private System.Nullable<int> dispatchedByUserIdField;
        
        private System.Nullable<int> packageConfigIdField;
        
        private int courierLocationIdField;
        
        private string contactNameField;
        
        private System.Nullable<int> deliveryTypeIdField;
        
        private System.Nullable<System.DateTime> deliveredDateField;
        
        private string contactNumberField;
        
        private string statusField;
        
        private PickListDTO[] consignmentPicksListField;
        
        private CourierDTO courierField;
        
        private CourierPackageConfigDTO configurationField;
        
        private DeliveryTypeDTO deliveryTypeField;
        
        private UserDTO dispatchedByUserField;
        
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public string Reference {
            get {
                return this.referenceField;
            }
            set {
                this.referenceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> CourierId {
            get {
                return this.courierIdField;
            }
            set {
                this.courierIdField = value;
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
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> DispatchedDate {
            get {
                return this.dispatchedDateField;
            }
            set {
                this.dispatchedDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> PackageTypeId {
            get {
                return this.packageTypeIdField;
            }
            set {
                this.packageTypeIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> PackageQuantity {
            get {
                return this.packageQuantityField;
            }
            set {
                this.packageQuantityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> PackageWeight {
            get {
                return this.packageWeightField;
            }
            set {
                this.packageWeightField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> PackageLength {
            get {
                return this.packageLengthField;
            }
            set {
                this.packageLengthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> PackageWidth {
            get {
                return this.packageWidthField;
            }
            set {
                this.packageWidthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> PackageHeight {
            get {
                return this.packageHeightField;
            }
            set {
                this.packageHeightField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> StatusId {
            get {
                return this.statusIdField;
            }
            set {
                this.statusIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> DispatchedByUserId {
            get {
                return this.dispatchedByUserIdField;
            }
            set {
                this.dispatchedByUserIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> PackageConfigId {
            get {
                return this.packageConfigIdField;
            }
            set {
                this.packageConfigIdField = value;
            }
        }
        
        public int CourierLocationId {
            get {
                return this.courierLocationIdField;
            }
            set {
                this.courierLocationIdField = value;
            }
        }
        
        public string ContactName {
            get {
                return this.contactNameField;
            }
            set {
                this.contactNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> DeliveryTypeId {
            get {
                return this.deliveryTypeIdField;
            }
            set {
                this.deliveryTypeIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> DeliveredDate {
            get {
                return this.deliveredDateField;
            }
            set {
                this.deliveredDateField = value;
            }
        }
        
        public string ContactNumber {
            get {
                return this.contactNumberField;
            }
            set {
                this.contactNumberField = value;
            }
        }
        
        public string Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        public PickListDTO[] ConsignmentPicksList {
            get {
                return this.consignmentPicksListField;
            }
            set {
                this.consignmentPicksListField = value;
            }
        }
        
        public CourierDTO Courier {
            get {
                return this.courierField;
            }
            set {
                this.courierField = value;
            }
        }
        
        public CourierPackageConfigDTO Configuration {
            get {
                return this.configurationField;
            }
            set {
                this.configurationField = value;
            }
        }
        
        public DeliveryTypeDTO DeliveryType {
            get {
                return this.deliveryTypeField;
            }
            set {
                this.deliveryTypeField = value;
            }
        }
        
        public UserDTO DispatchedByUser {
            get {
                return this.dispatchedByUserField;
            }
            set {
                this.dispatchedByUserField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18058")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class PickListDTO : BaseDTO {
        
        private int idField;
        
        private int typeIdField;
        
        private System.Nullable<int> engineerUserIdField;
        
        private System.Nullable<int> destinationWarehouseLocationIdField;
        
        private System.DateTime createDateField;
        
        private int createUserIdField;
        
        private int warehouseIdField;
        
        private System.Nullable<int> sourceWarehouseLocationIdField;
        
        private int statusIdField;
        
        private System.DateTime requiredDateField;
        
        private string destinationField;
        
        private bool isPriorityField;
        
        private System.Nullable<int> warehouseUserIdField;
        
        private System.Nullable<int> statusAtCancelField;
        
        private System.Nullable<int> packingTypeField;
        
        private System.Nullable<int> packingQuantityField;
        
        private System.Nullable<int> weightField;
        
        private System.Nullable<int> addressIdField;
        
        private System.Nullable<int> lastEditUserIdField;
        
        private System.Nullable<int> lengthField;
        
        private System.Nullable<int> widthField;
        
        private System.Nullable<int> heightField;
        
        private System.Nullable<int> pickListServiceLevelIdField;
        
        private string instructionsField;
        
        private System.Nullable<int> channelIdField;
        
        private System.Nullable<int> faciaIdField;
        
        private int estimatedMinutesField;
        
        private UserDTO engineerField;
        
        private UserDTO creatorField;
        
        private UserDTO pickerField;
        
        private PickListItemDTO[] pickItemsField;
        
        private PickListStockItemDTO[] stockField;
        
        private PickListJobDTO[] pickListJobsField;
        
        private PickListTypeDTO typeField;
        
        private PickListStatusDTO statusField;
        
        private WarehouseDTO sourceWarehouseField;
        
        private ConsignmentDTO consignmentField;
        
        private string packageTypeField;
        
        private PickListNotificationDTO[] notificationsField;
        
        private PickListServiceLevelDTO pickListServiceLevelField;
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> EngineerUserId {
            get {
                return this.engineerUserIdField;
            }
            set {
                this.engineerUserIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> DestinationWarehouseLocationId {
            get {
                return this.destinationWarehouseLocationIdField;
            }
            set {
                this.destinationWarehouseLocationIdField = value;
            }
        }
        
        public System.DateTime CreateDate {
            get {
                return this.createDateField;
            }
            set {
                this.createDateField = value;
            }
        }
        
        public int CreateUserId {
            get {
                return this.createUserIdField;
            }
            set {
                this.createUserIdField = value;
            }
        }
        
        public int WarehouseId {
            get {
                return this.warehouseIdField;
            }
            set {
                this.warehouseIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> SourceWarehouseLocationId {
            get {
                return this.sourceWarehouseLocationIdField;
            }
            set {
                this.sourceWarehouseLocationIdField = value;
            }
        }
        
        public int StatusId {
            get {
                return this.statusIdField;
            }
            set {
                this.statusIdField = value;
            }
        }
        
        public System.DateTime RequiredDate {
            get {
                return this.requiredDateField;
            }
            set {
                this.requiredDateField = value;
            }
        }
        
        public string Destination {
            get {
                return this.destinationField;
            }
            set {
                this.destinationField = value;
            }
        }
        
        public bool IsPriority {
            get {
                return this.isPriorityField;
            }
            set {
                this.isPriorityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> WarehouseUserId {
            get {
                return this.warehouseUserIdField;
            }
            set {
                this.warehouseUserIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> StatusAtCancel {
            get {
                return this.statusAtCancelField;
            }
            set {
                this.statusAtCancelField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> PackingType {
            get {
                return this.packingTypeField;
            }
            set {
                this.packingTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> PackingQuantity {
            get {
                return this.packingQuantityField;
            }
            set {
                this.packingQuantityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> Weight {
            get {
                return this.weightField;
            }
            set {
                this.weightField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> AddressId {
            get {
                return this.addressIdField;
            }
            set {
                this.addressIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> LastEditUserId {
            get {
                return this.lastEditUserIdField;
            }
            set {
                this.lastEditUserIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> Length {
            get {
                return this.lengthField;
            }
            set {
                this.lengthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> Width {
            get {
                return this.widthField;
            }
            set {
                this.widthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> Height {
            get {
                return this.heightField;
            }
            set {
                this.heightField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> PickListServiceLevelId {
            get {
                return this.pickListServiceLevelIdField;
            }
            set {
                this.pickListServiceLevelIdField = value;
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
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> ChannelId {
            get {
                return this.channelIdField;
            }
            set {
                this.channelIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> FaciaId {
            get {
                return this.faciaIdField;
            }
            set {
                this.faciaIdField = value;
            }
        }
        
        public int EstimatedMinutes {
            get {
                return this.estimatedMinutesField;
            }
            set {
                this.estimatedMinutesField = value;
            }
        }
        
        public UserDTO Engineer {
            get {
                return this.engineerField;
            }
            set {
                this.engineerField = value;
            }
        }
        
        public UserDTO Creator {
            get {
                return this.creatorField;
            }
            set {
                this.creatorField = value;
            }
        }
        
        public UserDTO Picker {
            get {
                return this.pickerField;
            }
            set {
                this.pickerField = value;
            }
        }
        
        public PickListItemDTO[] PickItems {
            get {
                return this.pickItemsField;
            }
            set {
                this.pickItemsField = value;
            }
        }
        
        public PickListStockItemDTO[] Stock {
            get {
                return this.stockField;
            }
            set {
                this.stockField = value;
            }
        }
        
        public PickListJobDTO[] PickListJobs {
            get {
                return this.pickListJobsField;
            }
            set {
                this.pickListJobsField = value;
            }
        }
        
        public PickListTypeDTO Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        public PickListStatusDTO Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        public WarehouseDTO SourceWarehouse {
            get {
                return this.sourceWarehouseField;
            }
            set {
                this.sourceWarehouseField = value;
            }
        }
        
        public ConsignmentDTO Consignment {
            get {
                return this.consignmentField;
            }
            set {
                this.consignmentField = value;
            }
        }
        
        public string PackageType {
            get {
                return this.packageTypeField;
            }
            set {
                this.packageTypeField = value;
            }
        }
        
        public PickListNotificationDTO[] Notifications {
            get {
                return this.notificationsField;
            }
            set {
                this.notificationsField = value;
            }
        }
        
        public PickListServiceLevelDTO PickListServiceLevel {
            get {
                return this.pickListServiceLevelField;
            }
            set {
                this.pickListServiceLevelField = value;
            }
        }
    }
}
