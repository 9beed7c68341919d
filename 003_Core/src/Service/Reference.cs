#pragma warning disable 1591

namespace RalviNia.Pda.Sidekick.Core.Service {
    using System;
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18058")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class OutletDTO : BaseDTO {
        
        private int idField;
        
        private string nameField;
        
        private string addressOneField;
        
        private string addressTwoField;
        
        private string addressThreeField;
        
        private string openingExceptionsField;
        
        private string postCodeField;
        
        private string phoneField;
        
        private string clientRefField;
        
        private JobDTO[] jobsField;
        
        private System.Nullable<int> outletChannelIdField;
        
        private string channelField;
        
        private System.Nullable<int> outletFaciaIdField;
        
        private string faciaField;
        
        private string noteField;
        
        private int clientIdField;
        
        private System.Nullable<System.DateTime> modifiedDateTimeField;
        
        private bool retiredField;
        
        private System.Nullable<int> lastEditUserIdField;
        
        private System.Nullable<int> addressIdField;
        
        private System.Nullable<int> managedGroupRepresentativeIdField;
        
        private AddressDTO addressField;
        
        private ContactDTO[] contactsField;
        
        /// <remarks/>
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public string AddressOne {
            get {
                return this.addressOneField;
            }
            set {
                this.addressOneField = value;
            }
        }
        
        /// <remarks/>
        public string AddressTwo {
            get {
                return this.addressTwoField;
            }
            set {
                this.addressTwoField = value;
            }
        }
        
        /// <remarks/>
        public string AddressThree {
            get {
                return this.addressThreeField;
            }
            set {
                this.addressThreeField = value;
            }
        }
        
        /// <remarks/>
        public string OpeningExceptions {
            get {
                return this.openingExceptionsField;
            }
            set {
                this.openingExceptionsField = value;
            }
        }
        
        /// <remarks/>
        public string PostCode {
            get {
                return this.postCodeField;
            }
            set {
                this.postCodeField = value;
            }
        }
        
        /// <remarks/>
        public string Phone {
            get {
                return this.phoneField;
            }
            set {
                this.phoneField = value;
            }
        }
        
        /// <remarks/>
        public string ClientRef {
            get {
                return this.clientRefField;
            }
            set {
                this.clientRefField = value;
            }
        }
        
        /// <remarks/>
        public JobDTO[] Jobs {
            get {
                return this.jobsField;
            }
            set {
                this.jobsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> OutletChannelId {
            get {
                return this.outletChannelIdField;
            }
            set {
                this.outletChannelIdField = value;
            }
        }
        
        /// <remarks/>
        public string Channel {
            get {
                return this.channelField;
            }
            set {
                this.channelField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> OutletFaciaId {
            get {
                return this.outletFaciaIdField;
            }
            set {
                this.outletFaciaIdField = value;
            }
        }
        
        /// <remarks/>
        public string Facia {
            get {
                return this.faciaField;
            }
            set {
                this.faciaField = value;
            }
        }
        
        /// <remarks/>
        public string Note {
            get {
                return this.noteField;
            }
            set {
                this.noteField = value;
            }
        }
        
        /// <remarks/>
        public int ClientId {
            get {
                return this.clientIdField;
            }
            set {
                this.clientIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> ModifiedDateTime {
            get {
                return this.modifiedDateTimeField;
            }
            set {
                this.modifiedDateTimeField = value;
            }
        }
        
        /// <remarks/>
        public bool Retired {
            get {
                return this.retiredField;
            }
            set {
                this.retiredField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> LastEditUserId {
            get {
                return this.lastEditUserIdField;
            }
            set {
                this.lastEditUserIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> AddressId {
            get {
                return this.addressIdField;
            }
            set {
                this.addressIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> ManagedGroupRepresentativeId {
            get {
                return this.managedGroupRepresentativeIdField;
            }
            set {
                this.managedGroupRepresentativeIdField = value;
            }
        }
        
        /// <remarks/>
        public AddressDTO Address {
            get {
                return this.addressField;
            }
            set {
                this.addressField = value;
            }
        }
        
        /// <remarks/>
        public ContactDTO[] Contacts {
            get {
                return this.contactsField;
            }
            set {
                this.contactsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18058")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class ContactDTO : BaseDTO {
        
        private int idField;
        
        private int contactRoleIdField;
        
        private string contactRoleDescriptionField;
        
        private string titleField;
        
        private string firstnameField;
        
        private string surnameField;
        
        private ContactCommunicationDTO[] communicationsField;
        
        private bool isDeletedField;
        
        /// <remarks/>
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        public int ContactRoleId {
            get {
                return this.contactRoleIdField;
            }
            set {
                this.contactRoleIdField = value;
            }
        }
        
        /// <remarks/>
        public string ContactRoleDescription {
            get {
                return this.contactRoleDescriptionField;
            }
            set {
                this.contactRoleDescriptionField = value;
            }
        }
        
        /// <remarks/>
        public string Title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
            }
        }
        
        /// <remarks/>
        public string Firstname {
            get {
                return this.firstnameField;
            }
            set {
                this.firstnameField = value;
            }
        }
        
        /// <remarks/>
        public string Surname {
            get {
                return this.surnameField;
            }
            set {
                this.surnameField = value;
            }
        }
        
        /// <remarks/>
        public ContactCommunicationDTO[] Communications {
            get {
                return this.communicationsField;
            }
            set {
                this.communicationsField = value;
            }
        }
        
        /// <remarks/>
        public bool IsDeleted {
            get {
                return this.isDeletedField;
            }
            set {
                this.isDeletedField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18058")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class PortalUserDTO : BaseDTO {
        
        private int idField;
        
        private int clientIdField;
        
        private string firstNameField;
        
        private string lastNameField;
        
        private string userNameField;
        
        private string passwordField;
        
        private string emailAddressField;
        
        private int userLevelField;
        
        private string userLevelDescriptionField;
        
        private System.Nullable<System.DateTime> lastLoginField;
        
        private bool deletedField;
        
        private int[] restrictedProjectIdsField;
        
        /// <remarks/>
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        public int ClientId {
            get {
                return this.clientIdField;
            }
            set {
                this.clientIdField = value;
            }
        }
        
        /// <remarks/>
        public string FirstName {
            get {
                return this.firstNameField;
            }
            set {
                this.firstNameField = value;
            }
        }
        
        /// <remarks/>
        public string LastName {
            get {
                return this.lastNameField;
            }
            set {
                this.lastNameField = value;
            }
        }
        
        /// <remarks/>
        public string UserName {
            get {
                return this.userNameField;
            }
            set {
                this.userNameField = value;
            }
        }
        
        /// <remarks/>
        public string Password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }
        
        /// <remarks/>
        public string EmailAddress {
            get {
                return this.emailAddressField;
            }
            set {
                this.emailAddressField = value;
            }
        }
        
        /// <remarks/>
        public int UserLevel {
            get {
                return this.userLevelField;
            }
            set {
                this.userLevelField = value;
            }
        }
        
        /// <remarks/>
        public string UserLevelDescription {
            get {
                return this.userLevelDescriptionField;
            }
            set {
                this.userLevelDescriptionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> LastLogin {
            get {
                return this.lastLoginField;
            }
            set {
                this.lastLoginField = value;
            }
        }
        
        /// <remarks/>
        public bool Deleted {
            get {
                return this.deletedField;
            }
            set {
                this.deletedField = value;
            }
        }
        
        /// <remarks/>
        public int[] RestrictedProjectIds {
            get {
                return this.restrictedProjectIdsField;
            }
            set {
                this.restrictedProjectIdsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18058")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class ProjectDTO : BaseDTO {
        
        private int idField;
        
        private int clientIdField;
        
        private string clientNameField;
        
        private string codeField;
        
        private string nameField;
        
        private string descriptionField;
        
        private int typeIdField;
        
        private string typeDescriptionField;
        
        private int statusIdField;
        
        private string statusDescriptionField;
        
        private System.Nullable<System.DateTime> startDateField;
        
        private System.Nullable<System.DateTime> endDateField;
        
        private string retailerField;
        
        private bool isClientVisibleField;
        
        private int jobCountField;
        
        private System.Nullable<int> projectManagerIdField;
        
        private string projectManagerField;
        
        private int timeOnSiteField;
        
        private string qAR6Field;
        
        private string purchaseOrderNumberField;
        
        private System.Nullable<decimal> pricePerSiteField;
        
        private System.Nullable<int> salesManagerIdField;
        
        private System.Nullable<int> lastEditUserIdField;
        
        private int minimumCommentLengthField;
        
        private System.Nullable<int> pictureQualityIdField;
        
        private string jobStartPromptField;
        
        private PictureQualityDTO pictureQualityField;
        
        private UserDTO projectManagerUserField;
        
        private ProjectSummaryDTO[] jobSummaryField;
        
        /// <remarks/>
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        public int ClientId {
            get {
                return this.clientIdField;
            }
            set {
                this.clientIdField = value;
            }
        }
        
        /// <remarks/>
        public string ClientName {
            get {
                return this.clientNameField;
            }
            set {
                this.clientNameField = value;
            }
        }
        
        /// <remarks/>
        public string Code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }
        
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        /// <remarks/>
        public int TypeId {
            get {
                return this.typeIdField;
            }
            set {
                this.typeIdField = value;
            }
        }
        
        /// <remarks/>
        public string TypeDescription {
            get {
                return this.typeDescriptionField;
            }
            set {
                this.typeDescriptionField = value;
            }
        }
        
        /// <remarks/>
        public int StatusId {
            get {
                return this.statusIdField;
            }
            set {
                this.statusIdField = value;
            }
        }
        
        /// <remarks/>
        public string StatusDescription {
            get {
                return this.statusDescriptionField;
            }
            set {
                this.statusDescriptionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> StartDate {
            get {
                return this.startDateField;
            }
            set {
                this.startDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> EndDate {
            get {
                return this.endDateField;
            }
            set {
                this.endDateField = value;
            }
        }
        
        /// <remarks/>
        public string Retailer {
            get {
                return this.retailerField;
            }
            set {
                this.retailerField = value;
            }
        }
        
        /// <remarks/>
        public bool IsClientVisible {
            get {
                return this.isClientVisibleField;
            }
            set {
                this.isClientVisibleField = value;
            }
        }
        
        /// <remarks/>
        public int JobCount {
            get {
                return this.jobCountField;
            }
            set {
                this.jobCountField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> ProjectManagerId {
            get {
                return this.projectManagerIdField;
            }
            set {
                this.projectManagerIdField = value;
            }
        }
        
        /// <remarks/>
        public string ProjectManager {
            get {
                return this.projectManagerField;
            }
            set {
                this.projectManagerField = value;
            }
        }
        
        /// <remarks/>
        public int TimeOnSite {
            get {
                return this.timeOnSiteField;
            }
            set {
                this.timeOnSiteField = value;
            }
        }
        
        /// <remarks/>
        public string QAR6 {
            get {
                return this.qAR6Field;
            }
            set {
                this.qAR6Field = value;
            }
        }
        
        /// <remarks/>
        public string PurchaseOrderNumber {
            get {
                return this.purchaseOrderNumberField;
            }
            set {
                this.purchaseOrderNumberField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> PricePerSite {
            get {
                return this.pricePerSiteField;
            }
            set {
                this.pricePerSiteField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> SalesManagerId {
            get {
                return this.salesManagerIdField;
            }
            set {
                this.salesManagerIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> LastEditUserId {
            get {
                return this.lastEditUserIdField;
            }
            set {
                this.lastEditUserIdField = value;
            }
        }
        
        /// <remarks/>
        public int MinimumCommentLength {
            get {
                return this.minimumCommentLengthField;
            }
            set {
                this.minimumCommentLengthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> PictureQualityId {
            get {
                return this.pictureQualityIdField;
            }
            set {
                this.pictureQualityIdField = value;
            }
        }
        
        /// <remarks/>
        public string JobStartPrompt {
            get {
                return this.jobStartPromptField;
            }
            set {
                this.jobStartPromptField = value;
            }
        }
        
        /// <remarks/>
        public PictureQualityDTO PictureQuality {
            get {
                return this.pictureQualityField;
            }
            set {
                this.pictureQualityField = value;
            }
        }
        
        /// <remarks/>
        public UserDTO ProjectManagerUser {
            get {
                return this.projectManagerUserField;
            }
            set {
                this.projectManagerUserField = value;
            }
        }
        
        /// <remarks/>
        public ProjectSummaryDTO[] JobSummary {
            get {
                return this.jobSummaryField;
            }
            set {
                this.jobSummaryField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18058")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class ProjectSummaryDTO : BaseDTO {
        
        private int jobStatusIdField;
        
        private string jobStatusField;
        
        private int countField;
        
        /// <remarks/>
        public int JobStatusId {
            get {
                return this.jobStatusIdField;
            }
            set {
                this.jobStatusIdField = value;
            }
        }
        
        /// <remarks/>
        public string JobStatus {
            get {
                return this.jobStatusField;
            }
            set {
                this.jobStatusField = value;
            }
        }
        
        /// <remarks/>
        public int Count {
            get {
                return this.countField;
            }
            set {
                this.countField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18058")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class ServiceLevelAgreementDTO : BaseDTO {
        
        private int idField;
        
        private string nameField;
        
        private string descriptionField;
        
        private int typeIdField;
        
        private int daysField;
        
        private int clientIdField;
        
        private bool includeWeekendsField;
        
        private bool includeBankHolidaysField;
        
        private System.DateTime nextDayCutoffField;
        
        private bool isDeletedField;
        
        private bool hasCutOffField;
        
        private System.Nullable<int> hourCutOffField;
        
        private bool requiresDateField;
        
        private bool requiresTimeField;
        
        private bool displayField;
        
        private int delayField;
        
        /// <remarks/>
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        /// <remarks/>
        public int TypeId {
            get {
                return this.typeIdField;
            }
            set {
                this.typeIdField = value;
            }
        }
        
        /// <remarks/>
        public int Days {
            get {
                return this.daysField;
            }
            set {
                this.daysField = value;
            }
        }
        
        /// <remarks/>
        public int ClientId {
            get {
                return this.clientIdField;
            }
            set {
                this.clientIdField = value;
            }
        }
        
        /// <remarks/>
        public bool IncludeWeekends {
            get {
                return this.includeWeekendsField;
            }
            set {
                this.includeWeekendsField = value;
            }
        }
        
        /// <remarks/>
        public bool IncludeBankHolidays {
            get {
                return this.includeBankHolidaysField;
            }
            set {
                this.includeBankHolidaysField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime NextDayCutoff {
            get {
                return this.nextDayCutoffField;
            }
            set {
                this.nextDayCutoffField = value;
            }
        }
        
        /// <remarks/>
        public bool IsDeleted {
            get {
                return this.isDeletedField;
            }
            set {
                this.isDeletedField = value;
            }
        }
        
        /// <remarks/>
        public bool HasCutOff {
            get {
                return this.hasCutOffField;
            }
            set {
                this.hasCutOffField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> HourCutOff {
            get {
                return this.hourCutOffField;
            }
            set {
                this.hourCutOffField = value;
            }
        }
        
        /// <remarks/>
        public bool RequiresDate {
            get {
                return this.requiresDateField;
            }
            set {
                this.requiresDateField = value;
            }
        }
        
        /// <remarks/>
        public bool RequiresTime {
            get {
                return this.requiresTimeField;
            }
            set {
                this.requiresTimeField = value;
            }
        }
        
        /// <remarks/>
        public bool Display {
            get {
                return this.displayField;
            }
            set {
                this.displayField = value;
            }
        }
        
        /// <remarks/>
        public int Delay {
            get {
                return this.delayField;
            }
            set {
                this.delayField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18058")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class StockLedgerDTO : BaseDTO {
        
        private int idField;
        
        private int eventIdField;
        
        private int accountIdField;
        
        private int stockIdField;
        
        private int quantityField;
        
        private System.Nullable<int> locationIdField;
        
        private System.Nullable<int> warehouseIdField;
        
        private System.Nullable<int> jobIdField;
        
        private System.Nullable<int> projectIdField;
        
        private System.Nullable<int> engineerIdField;
        
        private WarehouseLocationDTO warehouseLocationField;
        
        /// <remarks/>
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        public int EventId {
            get {
                return this.eventIdField;
            }
            set {
                this.eventIdField = value;
            }
        }
        
        /// <remarks/>
        public int AccountId {
            get {
                return this.accountIdField;
            }
            set {
                this.accountIdField = value;
            }
        }
        
        /// <remarks/>
        public int StockId {
            get {
                return this.stockIdField;
            }
            set {
                this.stockIdField = value;
            }
        }
        
        /// <remarks/>
        public int Quantity {
            get {
                return this.quantityField;
            }
            set {
                this.quantityField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> LocationId {
            get {
                return this.locationIdField;
            }
            set {
                this.locationIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> WarehouseId {
            get {
                return this.warehouseIdField;
            }
            set {
                this.warehouseIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> JobId {
            get {
                return this.jobIdField;
            }
            set {
                this.jobIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> ProjectId {
            get {
                return this.projectIdField;
            }
            set {
                this.projectIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> EngineerId {
            get {
                return this.engineerIdField;
            }
            set {
                this.engineerIdField = value;
            }
        }
        
        /// <remarks/>
        public WarehouseLocationDTO WarehouseLocation {
            get {
                return this.warehouseLocationField;
            }
            set {
                this.warehouseLocationField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18058")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class WarehouseLocationDTO : BaseDTO {
        
        private int warehouseLocationIdField;
        
        private string refField;
        
        private string descriptionField;
        
        private System.Nullable<decimal> heightCmField;
        
        private System.Nullable<decimal> widthCmField;
        
        private System.Nullable<decimal> depthCmField;
        
        private int warehouseIdField;
        
        private bool pickableField;
        
        private int locationTypeIdField;
        
        private System.Nullable<int> engineerUserIdField;
        
        private System.Nullable<System.DateTime> createDateField;
        
        private int createUserIdField;
        
        private int shelfNumberField;
        
        private System.Nullable<int> warehouseLocationGroupIdField;
        
        private bool isChargeableField;
        
        private bool isDeletedField;
        
        private WarehouseDTO warehouseField;
        
        private WarehouseLocationAccessDTO[] warehouseLocationAccessesField;
        
        private UserDTO engineerField;
        
        private WarehouseLocationTypeDTO locationTypeField;
        
        /// <remarks/>
        public int WarehouseLocationId {
            get {
                return this.warehouseLocationIdField;
            }
            set {
                this.warehouseLocationIdField = value;
            }
        }
        
        /// <remarks/>
        public string Ref {
            get {
                return this.refField;
            }
            set {
                this.refField = value;
            }
        }
        
        /// <remarks/>
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> HeightCm {
            get {
                return this.heightCmField;
            }
            set {
                this.heightCmField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> WidthCm {
            get {
                return this.widthCmField;
            }
            set {
                this.widthCmField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> DepthCm {
            get {
                return this.depthCmField;
            }
            set {
                this.depthCmField = value;
            }
        }
        
        /// <remarks/>
        public int WarehouseId {
            get {
                return this.warehouseIdField;
            }
            set {
                this.warehouseIdField = value;
            }
        }
        
        /// <remarks/>
        public bool Pickable {
            get {
                return this.pickableField;
            }
            set {
                this.pickableField = value;
            }
        }
        
        /// <remarks/>
        public int LocationTypeId {
            get {
                return this.locationTypeIdField;
            }
            set {
                this.locationTypeIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> EngineerUserId {
            get {
                return this.engineerUserIdField;
            }
            set {
                this.engineerUserIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> CreateDate {
            get {
                return this.createDateField;
            }
            set {
                this.createDateField = value;
            }
        }
        
        /// <remarks/>
        public int CreateUserId {
            get {
                return this.createUserIdField;
            }
            set {
                this.createUserIdField = value;
            }
        }
        
        /// <remarks/>
        public int ShelfNumber {
            get {
                return this.shelfNumberField;
            }
            set {
                this.shelfNumberField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> WarehouseLocationGroupId {
            get {
                return this.warehouseLocationGroupIdField;
            }
            set {
                this.warehouseLocationGroupIdField = value;
            }
        }
        
        /// <remarks/>
        public bool IsChargeable {
            get {
                return this.isChargeableField;
            }
            set {
                this.isChargeableField = value;
            }
        }
        
        /// <remarks/>
        public bool IsDeleted {
            get {
                return this.isDeletedField;
            }
            set {
                this.isDeletedField = value;
            }
        }
        
        /// <remarks/>
        public WarehouseDTO Warehouse {
            get {
                return this.warehouseField;
            }
            set {
                this.warehouseField = value;
            }
        }
        
        /// <remarks/>
        public WarehouseLocationAccessDTO[] WarehouseLocationAccesses {
            get {
                return this.warehouseLocationAccessesField;
            }
            set {
                this.warehouseLocationAccessesField = value;
            }
        }
        
        /// <remarks/>
        public UserDTO Engineer {
            get {
                return this.engineerField;
            }
            set {
                this.engineerField = value;
            }
        }
        
        /// <remarks/>
        public WarehouseLocationTypeDTO LocationType {
            get {
                return this.locationTypeField;
            }
            set {
                this.locationTypeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18058")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class WarehouseDTO : BaseDTO {
        
        private int idField;
        
        private string nameField;
        
        private string printServiceField;
        
        private string emailNotifyField;
        
        private string barcodePrinterField;
        
        private bool isPickableField;
        
        private bool isActiveField;
        
        private System.Nullable<int> addressIdField;
        
        private AddressDTO addressField;
        
        private System.Nullable<bool> isOperationalField;
        
        /// <remarks/>
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public string PrintService {
            get {
                return this.printServiceField;
            }
            set {
                this.printServiceField = value;
            }
        }
        
        /// <remarks/>
        public string EmailNotify {
            get {
                return this.emailNotifyField;
            }
            set {
                this.emailNotifyField = value;
            }
        }
        
        /// <remarks/>
        public string BarcodePrinter {
            get {
                return this.barcodePrinterField;
            }
            set {
                this.barcodePrinterField = value;
            }
        }
        
        /// <remarks/>
        public bool IsPickable {
            get {
                return this.isPickableField;
            }
            set {
                this.isPickableField = value;
            }
        }
        
        /// <remarks/>
        public bool IsActive {
            get {
                return this.isActiveField;
            }
            set {
                this.isActiveField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> AddressId {
            get {
                return this.addressIdField;
            }
            set {
                this.addressIdField = value;
            }
        }
        
        /// <remarks/>
        public AddressDTO Address {
            get {
                return this.addressField;
            }
            set {
                this.addressField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<bool> IsOperational {
            get {
                return this.isOperationalField;
            }
            set {
                this.isOperationalField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18058")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class WarehouseLocationAccessDTO : BaseDTO {
        
        private int idField;
        
        private int warehouseLocationIdField;
        
        private int userIdField;
        
        private int warehouseAccessLevelIdField;
        
        private string warehouseAccessLevelField;
        
        /// <remarks/>
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        public int WarehouseLocationId {
            get {
                return this.warehouseLocationIdField;
            }
            set {
                this.warehouseLocationIdField = value;
            }
        }
        
        /// <remarks/>
        public int UserId {
            get {
                return this.userIdField;
            }
            set {
                this.userIdField = value;
            }
        }
        
        /// <remarks/>
        public int WarehouseAccessLevelId {
            get {
                return this.warehouseAccessLevelIdField;
            }
            set {
                this.warehouseAccessLevelIdField = value;
            }
        }
        
        /// <remarks/>
        public string WarehouseAccessLevel {
            get {
                return this.warehouseAccessLevelField;
            }
            set {
                this.warehouseAccessLevelField = value;
            }
        }
    }
}

#pragma warning restore 1591
