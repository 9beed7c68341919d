namespace RalviNia.Pda.Sidekick.Core.Service {
  /// <remarks/>
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18058")]
  [System.SerializableAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
  public class UserDTO : BaseDTO {
    
    private int userIdField;
    
    private string domainField;
    
    private string usernameField;
    
    private string firstnameField;
    
    private string lastnameField;
    
    private string commentsField;
    
    private string passwordField;
    
    private string telephoneNumberField;
    
    private string mobileField;
    
    private string emailAddressField;
    
    private string passwordQuestionField;
    
    private string passwordAnswerField;
    
    private bool isApprovedField;
    
    private bool isLockedOutField;
    
    private bool isDeletedField;
    
    private System.Nullable<int> userTypeIdField;
    
    private string userTypeField;
    
    private System.DateTime signupDateField;
    
    private System.Nullable<System.DateTime> lastLoginDateField;
    
    private System.Nullable<System.DateTime> lastPasswordChangedDateField;
    
    private System.Nullable<System.DateTime> lastActivityDateField;
    
    private System.Nullable<System.DateTime> lastLockoutDateField;
    
    private string externalRefField;
    
    private System.Nullable<int> managerUserIdField;
    
    private System.Nullable<int> warehouseIdField;
    
    private string pinNumberField;
    
    private string extensionField;
    
    private string guidField;
    
    private WebUserPageAccessDTO[] siteAccessField;
    
    private CallCentreUserDTO callCentreUserField;
    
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
    public string Domain {
      get {
        return this.domainField;
      }
      set {
        this.domainField = value;
      }
    }
    
    /// <remarks/>
    public string Username {
      get {
        return this.usernameField;
      }
      set {
        this.usernameField = value;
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
    public string Lastname {
      get {
        return this.lastnameField;
      }
      set {
        this.lastnameField = value;
      }
    }
    
    /// <remarks/>
    public string Comments {
      get {
        return this.commentsField;
      }
      set {
        this.commentsField = value;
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
    public string TelephoneNumber {
      get {
        return this.telephoneNumberField;
      }
      set {
        this.telephoneNumberField = value;
      }
    }
    
    /// <remarks/>
    public string Mobile {
      get {
        return this.mobileField;
      }
      set {
        this.mobileField = value;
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
    public string PasswordQuestion {
      get {
        return this.passwordQuestionField;
      }
      set {
        this.passwordQuestionField = value;
      }
    }
    
    /// <remarks/>
    public string PasswordAnswer {
      get {
        return this.passwordAnswerField;
      }
      set {
        this.passwordAnswerField = value;
      }
    }
    
    /// <remarks/>
    public bool IsApproved {
      get {
        return this.isApprovedField;
      }
      set {
        this.isApprovedField = value;
      }
    }
    
    /// <remarks/>
    public bool IsLockedOut {
      get {
        return this.isLockedOutField;
      }
      set {
        this.isLockedOutField = value;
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
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
    public System.Nullable<int> UserTypeId {
      get {
        return this.userTypeIdField;
      }
      set {
        this.userTypeIdField = value;
      }
    }
    
    /// <remarks/>
    public string UserType {
      get {
        return this.userTypeField;
      }
      set {
        this.userTypeField = value;
      }
    }
    
    /// <remarks/>
    public System.DateTime SignupDate {
      get {
        return this.signupDateField;
      }
      set {
        this.signupDateField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
    public System.Nullable<System.DateTime> LastLoginDate {
      get {
        return this.lastLoginDateField;
      }
      set {
        this.lastLoginDateField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
    public System.Nullable<System.DateTime> LastPasswordChangedDate {
      get {
        return this.lastPasswordChangedDateField;
      }
      set {
        this.lastPasswordChangedDateField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
    public System.Nullable<System.DateTime> LastActivityDate {
      get {
        return this.lastActivityDateField;
      }
      set {
        this.lastActivityDateField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
    public System.Nullable<System.DateTime> LastLockoutDate {
      get {
        return this.lastLockoutDateField;
      }
      set {
        this.lastLockoutDateField = value;
      }
    }
    
    /// <remarks/>
    public string ExternalRef {
      get {
        return this.externalRefField;
      }
      set {
        this.externalRefField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
    public System.Nullable<int> ManagerUserId {
      get {
        return this.managerUserIdField;
      }
      set {
        this.managerUserIdField = value;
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
    public string PinNumber {
      get {
        return this.pinNumberField;
      }
      set {
        this.pinNumberField = value;
      }
    }
    
    /// <remarks/>
    public string Extension {
      get {
        return this.extensionField;
      }
      set {
        this.extensionField = value;
      }
    }
    
    /// <remarks/>
    public string Guid {
      get {
        return this.guidField;
      }
      set {
        this.guidField = value;
      }
    }
    
    /// <remarks/>
    public WebUserPageAccessDTO[] SiteAccess {
      get {
        return this.siteAccessField;
      }
      set {
        this.siteAccessField = value;
      }
    }
    
    /// <remarks/>
    public CallCentreUserDTO CallCentreUser {
      get {
        return this.callCentreUserField;
      }
      set {
        this.callCentreUserField = value;
      }
    }
  }
  
  /// <remarks/>
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18058")]
  [System.SerializableAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
  public class WebUserPageAccessDTO : BaseDTO {
    
    private int idField;
    
    private int userIdField;
    
    private int pageIdField;
    
    private int levelField;
    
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
    public int UserId {
      get {
        return this.userIdField;
      }
      set {
        this.userIdField = value;
      }
    }
    
    /// <remarks/>
    public int PageId {
      get {
        return this.pageIdField;
      }
      set {
        this.pageIdField = value;
      }
    }
    
    /// <remarks/>
    public int Level {
      get {
        return this.levelField;
      }
      set {
        this.levelField = value;
      }
    }
  }
  
  /// <remarks/>
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18058")]
  [System.SerializableAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
  public class CallCentreUserDTO : BaseDTO {
    
    private int idField;
    
    private int userIdField;
    
    private System.Nullable<int> callCentreIdField;
    
    private UserDTO userField;
    
    private CallCentreDTO callCentreField;
    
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
    public int UserId {
      get {
        return this.userIdField;
      }
      set {
        this.userIdField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
    public System.Nullable<int> CallCentreId {
      get {
        return this.callCentreIdField;
      }
      set {
        this.callCentreIdField = value;
      }
    }
    
    /// <remarks/>
    public UserDTO User {
      get {
        return this.userField;
      }
      set {
        this.userField = value;
      }
    }
    
    /// <remarks/>
    public CallCentreDTO CallCentre {
      get {
        return this.callCentreField;
      }
      set {
        this.callCentreField = value;
      }
    }
  }
  
  /// <remarks/>
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18058")]
  [System.SerializableAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
  public class CallCentreDTO : BaseDTO {
    
    private int idField;
    
    private string nameField;
    
    private string securityCodeField;
    
    private CallCentreUserDTO[] callCentreUsersField;
    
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
    public string SecurityCode {
      get {
        return this.securityCodeField;
      }
      set {
        this.securityCodeField = value;
      }
    }
    
    /// <remarks/>
    public CallCentreUserDTO[] CallCentreUsers {
      get {
        return this.callCentreUsersField;
      }
      set {
        this.callCentreUsersField = value;
      }
    }
  }
  
  /// <remarks/>
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18058")]
  [System.SerializableAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
  public class PickListItemDTO : BaseDTO {
    
    private System.Nullable<int> idField;
    
    private System.Nullable<int> pickListIdField;
    
    private int quantityField;
    
    private int stockIdField;
    
    private int pickedQuantityField;
    
    private StockDTO stockField;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
    public System.Nullable<int> Id {
      get {
        return this.idField;
      }
      set {
        this.idField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
    public System.Nullable<int> PickListId {
      get {
        return this.pickListIdField;
      }
      set {
        this.pickListIdField = value;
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
    public int StockId {
      get {
        return this.stockIdField;
      }
      set {
        this.stockIdField = value;
      }
    }
    
    /// <remarks/>
    public int PickedQuantity {
      get {
        return this.pickedQuantityField;
      }
      set {
        this.pickedQuantityField = value;
      }
    }
    
    /// <remarks/>
    public StockDTO Stock {
      get {
        return this.stockField;
      }
      set {
        this.stockField = value;
      }
    }
  }
  
  /// <remarks/>
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18058")]
  [System.SerializableAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
  [System.Xml.Serialization.XmlIncludeAttribute(typeof(PickListStockItemDTO))]
  public class StockDTO : BaseDTO {
    
    private int idField;
    
    private string codeField;
    
    private string descriptionField;
    
    private int clientIdField;
    
    private bool isKitField;
    
    private bool isDeletedField;
    
    private System.Nullable<int> categoryIdField;
    
    private string categoryField;
    
    private System.Nullable<decimal> valueField;
    
    private System.Nullable<int> widthField;
    
    private System.Nullable<int> lengthField;
    
    private System.Nullable<int> heightField;
    
    private System.Nullable<int> weightField;
    
    private decimal palletQuantityField;
    
    private System.Nullable<int> binConfigField;
    
    private System.Nullable<int> installDurationField;
    
    private System.Nullable<int> footprintField;
    
    private ClientDTO clientField;
    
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
    public string Code {
      get {
        return this.codeField;
      }
      set {
        this.codeField = value;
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
    public int ClientId {
      get {
        return this.clientIdField;
      }
      set {
        this.clientIdField = value;
      }
    }
    
    /// <remarks/>
    public bool IsKit {
      get {
        return this.isKitField;
      }
      set {
        this.isKitField = value;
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
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
    public System.Nullable<int> CategoryId {
      get {
        return this.categoryIdField;
      }
      set {
        this.categoryIdField = value;
      }
    }
    
    /// <remarks/>
    public string Category {
      get {
        return this.categoryField;
      }
      set {
        this.categoryField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
    public System.Nullable<decimal> Value {
      get {
        return this.valueField;
      }
      set {
        this.valueField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
    public System.Nullable<int> Width {
      get {
        return this.widthField;
      }
      set {
        this.widthField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
    public System.Nullable<int> Length {
      get {
        return this.lengthField;
      }
      set {
        this.lengthField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
    public System.Nullable<int> Height {
      get {
        return this.heightField;
      }
      set {
        this.heightField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
    public System.Nullable<int> Weight {
      get {
        return this.weightField;
      }
      set {
        this.weightField = value;
      }
    }
    
    /// <remarks/>
    public decimal PalletQuantity {
      get {
        return this.palletQuantityField;
      }
      set {
        this.palletQuantityField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
    public System.Nullable<int> BinConfig {
      get {
        return this.binConfigField;
      }
      set {
        this.binConfigField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
    public System.Nullable<int> InstallDuration {
      get {
        return this.installDurationField;
      }
      set {
        this.installDurationField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
    public System.Nullable<int> Footprint {
      get {
        return this.footprintField;
      }
      set {
        this.footprintField = value;
      }
    }
    
    /// <remarks/>
    public ClientDTO Client {
      get {
        return this.clientField;
      }
      set {
        this.clientField = value;
      }
    }
  }
  
  /// <remarks/>
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18058")]
  [System.SerializableAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
  public class ClientDTO : BaseDTO {
    
    private int idField;
    
    private string refField;
    
    private string nameField;
    
    private string salesAccountCodeField;
    
    private string registrationNumberField;
    
    private string address1Field;
    
    private string address2Field;
    
    private string townField;
    
    private string countyField;
    
    private string postCodeField;
    
    private string telephoneField;
    
    private string extensionField;
    
    private string faxField;
    
    private string commentsField;
    
    private string subDomainField;
    
    private System.Nullable<int> invoiceCountField;
    
    private int businessUnitIdField;
    
    private System.Nullable<decimal> palletChargeField;
    
    private System.Nullable<int> addressIdField;
    
    private AddressDTO addressField;
    
    private string internalEmailGroupField;
    
    private bool canRestrictToProjectsField;
    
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
    public string Ref {
      get {
        return this.refField;
      }
      set {
        this.refField = value;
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
    public string SalesAccountCode {
      get {
        return this.salesAccountCodeField;
      }
      set {
        this.salesAccountCodeField = value;
      }
    }
    
    /// <remarks/>
    public string RegistrationNumber {
      get {
        return this.registrationNumberField;
      }
      set {
        this.registrationNumberField = value;
      }
    }
    
    /// <remarks/>
    public string Address1 {
      get {
        return this.address1Field;
      }
      set {
        this.address1Field = value;
      }
    }
    
    /// <remarks/>
    public string Address2 {
      get {
        return this.address2Field;
      }
      set {
        this.address2Field = value;
      }
    }
    
    /// <remarks/>
    public string Town {
      get {
        return this.townField;
      }
      set {
        this.townField = value;
      }
    }
    
    /// <remarks/>
    public string County {
      get {
        return this.countyField;
      }
      set {
        this.countyField = value;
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
    public string Telephone {
      get {
        return this.telephoneField;
      }
      set {
        this.telephoneField = value;
      }
    }
    
    /// <remarks/>
    public string Extension {
      get {
        return this.extensionField;
      }
      set {
        this.extensionField = value;
      }
    }
    
    /// <remarks/>
    public string Fax {
      get {
        return this.faxField;
      }
      set {
        this.faxField = value;
      }
    }
    
    /// <remarks/>
    public string Comments {
      get {
        return this.commentsField;
      }
      set {
        this.commentsField = value;
      }
    }
    
    /// <remarks/>
    public string SubDomain {
      get {
        return this.subDomainField;
      }
      set {
        this.subDomainField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
    public System.Nullable<int> InvoiceCount {
      get {
        return this.invoiceCountField;
      }
      set {
        this.invoiceCountField = value;
      }
    }
    
    /// <remarks/>
    public int BusinessUnitId {
      get {
        return this.businessUnitIdField;
      }
      set {
        this.businessUnitIdField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
    public System.Nullable<decimal> PalletCharge {
      get {
        return this.palletChargeField;
      }
      set {
        this.palletChargeField = value;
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
    public string InternalEmailGroup {
      get {
        return this.internalEmailGroupField;
      }
      set {
        this.internalEmailGroupField = value;
      }
    }
    
    /// <remarks/>
    public bool CanRestrictToProjects {
      get {
        return this.canRestrictToProjectsField;
      }
      set {
        this.canRestrictToProjectsField = value;
      }
    }
  }
  
  /// <remarks/>
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18058")]
  [System.SerializableAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
  public class AddressDTO : BaseDTO {
    
    private int idField;
    
    private string numberField;
    
    private string nameField;
    
    private string organisationField;
    
    private string subBuildingNameField;
    
    private string streetField;
    
    private string localityField;
    
    private string townField;
    
    private string countyField;
    
    private string postCodeField;
    
    private string countryField;
    
    private System.Nullable<decimal> latitudeField;
    
    private System.Nullable<decimal> longitudeField;
    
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
    public string Number {
      get {
        return this.numberField;
      }
      set {
        this.numberField = value;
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
    public string Organisation {
      get {
        return this.organisationField;
      }
      set {
        this.organisationField = value;
      }
    }
    
    /// <remarks/>
    public string SubBuildingName {
      get {
        return this.subBuildingNameField;
      }
      set {
        this.subBuildingNameField = value;
      }
    }
    
    /// <remarks/>
    public string Street {
      get {
        return this.streetField;
      }
      set {
        this.streetField = value;
      }
    }
    
    /// <remarks/>
    public string Locality {
      get {
        return this.localityField;
      }
      set {
        this.localityField = value;
      }
    }
    
    /// <remarks/>
    public string Town {
      get {
        return this.townField;
      }
      set {
        this.townField = value;
      }
    }
    
    /// <remarks/>
    public string County {
      get {
        return this.countyField;
      }
      set {
        this.countyField = value;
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
    public string Country {
      get {
        return this.countryField;
      }
      set {
        this.countryField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
    public System.Nullable<decimal> Latitude {
      get {
        return this.latitudeField;
      }
      set {
        this.latitudeField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
    public System.Nullable<decimal> Longitude {
      get {
        return this.longitudeField;
      }
      set {
        this.longitudeField = value;
      }
    }
  }
  
  /// <remarks/>
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18058")]
  [System.SerializableAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
  public class PickListStockItemDTO : StockDTO {
    
    private System.Nullable<int> pickListIdField;
    
    private int quantityRequestedField;
    
    private int stockIdField;
    
    private int quantityPickedField;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
    public System.Nullable<int> PickListId {
      get {
        return this.pickListIdField;
      }
      set {
        this.pickListIdField = value;
      }
    }
    
    /// <remarks/>
    public int QuantityRequested {
      get {
        return this.quantityRequestedField;
      }
      set {
        this.quantityRequestedField = value;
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
    public int QuantityPicked {
      get {
        return this.quantityPickedField;
      }
      set {
        this.quantityPickedField = value;
      }
    }
  }
  
  /// <remarks/>
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18058")]
  [System.SerializableAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
  public class PickListJobDTO : BaseDTO {
    
    private int pickListIdField;
    
    private int jobIdField;
    
    private JobDTO jobField;
    
    /// <remarks/>
    public int PickListId {
      get {
        return this.pickListIdField;
      }
      set {
        this.pickListIdField = value;
      }
    }
    
    /// <remarks/>
    public int JobId {
      get {
        return this.jobIdField;
      }
      set {
        this.jobIdField = value;
      }
    }
    
    /// <remarks/>
    public JobDTO Job {
      get {
        return this.jobField;
      }
      set {
        this.jobField = value;
      }
    }
  }
  
  /// <remarks/>
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18058")]
  [System.SerializableAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
  public class JobDTO : BaseDTO {
    
    private int idField;
    
    private int outletIdField;
    
    private int projectIdField;
    
    private string clientJobNumberField;
    
    private int typeIdField;
    
    private int statusIdField;
    
    private bool quarantinedField;
    
    private System.DateTime requiredDateField;
    
    private System.DateTime scheduledDateField;
    
    private System.Nullable<System.DateTime> completedDateField;
    
    private string instructionsField;
    
    private string engineerCommentsField;
    
    private System.Nullable<int> engineerUserIdField;
    
    private System.Nullable<int> followUpJobIdField;
    
    private System.Nullable<int> abortCodeIdField;
    
    private System.Nullable<int> authorisedIdField;
    
    private System.DateTime createdDateField;
    
    private System.Nullable<System.DateTime> authorisedDateField;
    
    private System.Nullable<int> serviceLevelAgreementIdField;
    
    private string costCodeField;
    
    private System.Nullable<int> purchaseOrderIdField;
    
    private System.Nullable<decimal> priceField;
    
    private System.Nullable<bool> isFOCField;
    
    private string fOCCommentsField;
    
    private string portalCommentsField;
    
    private System.Nullable<int> editUserField;
    
    private System.Nullable<int> lastEditUserIdField;
    
    private System.Nullable<int> estimatedMinutesField;
    
    private bool hasBeenScheduledField;
    
    private string abortCodeField;
    
    private System.Nullable<int> channelIdField;
    
    private string channelField;
    
    private string engineerField;
    
    private System.Nullable<int> faciaIdField;

    private string faciaField;
    
    private OutletDTO outletField;
    
    private PortalUserDTO originatorField;
    
    private string projectCodeField;
    
    private ProjectDTO projectField;
    
    private ServiceLevelAgreementDTO serviceLevelAgreementField;
    
    private JobStatusDTO statusField;
    
    private StockLedgerDTO[] stockLedgersField;
    
    private string typeField;
    
    private TaskDTO[] tasksField;
    
    private InvoiceDTO invoiceField;
    
    private PickListDTO[] pickListsField;
    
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
    public int OutletId {
      get {
        return this.outletIdField;
      }
      set {
        this.outletIdField = value;
      }
    }
    
    /// <remarks/>
    public int ProjectId {
      get {
        return this.projectIdField;
      }
      set {
        this.projectIdField = value;
      }
    }
    
    /// <remarks/>
    public string ClientJobNumber {
      get {
        return this.clientJobNumberField;
      }
      set {
        this.clientJobNumberField = value;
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
    public int StatusId {
      get {
        return this.statusIdField;
      }
      set {
        this.statusIdField = value;
      }
    }
    
    /// <remarks/>
    public bool Quarantined {
      get {
        return this.quarantinedField;
      }
      set {
        this.quarantinedField = value;
      }
    }
    
    /// <remarks/>
    public System.DateTime RequiredDate {
      get {
        return this.requiredDateField;
      }
      set {
        this.requiredDateField = value;
      }
    }
    
    /// <remarks/>
    public System.DateTime ScheduledDate {
      get {
        return this.scheduledDateField;
      }
      set {
        this.scheduledDateField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
    public System.Nullable<System.DateTime> CompletedDate {
      get {
        return this.completedDateField;
      }
      set {
        this.completedDateField = value;
      }
    }
    
    /// <remarks/>
    public string Instructions {
      get {
        return this.instructionsField;
      }
      set {
        this.instructionsField = value;
      }
    }
    
    /// <remarks/>
    public string EngineerComments {
      get {
        return this.engineerCommentsField;
      }
      set {
        this.engineerCommentsField = value;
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
    public System.Nullable<int> FollowUpJobId {
      get {
        return this.followUpJobIdField;
      }
      set {
        this.followUpJobIdField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
    public System.Nullable<int> AbortCodeId {
      get {
        return this.abortCodeIdField;
      }
      set {
        this.abortCodeIdField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
    public System.Nullable<int> AuthorisedId {
      get {
        return this.authorisedIdField;
      }
      set {
        this.authorisedIdField = value;
      }
    }
    
    /// <remarks/>
    public System.DateTime CreatedDate {
      get {
        return this.createdDateField;
      }
      set {
        this.createdDateField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
    public System.Nullable<System.DateTime> AuthorisedDate {
      get {
        return this.authorisedDateField;
      }
      set {
        this.authorisedDateField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
    public System.Nullable<int> ServiceLevelAgreementId {
      get {
        return this.serviceLevelAgreementIdField;
      }
      set {
        this.serviceLevelAgreementIdField = value;
      }
    }
    
    /// <remarks/>
    public string CostCode {
      get {
        return this.costCodeField;
      }
      set {
        this.costCodeField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
    public System.Nullable<int> PurchaseOrderId {
      get {
        return this.purchaseOrderIdField;
      }
      set {
        this.purchaseOrderIdField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
    public System.Nullable<decimal> Price {
      get {
        return this.priceField;
      }
      set {
        this.priceField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
    public System.Nullable<bool> IsFOC {
      get {
        return this.isFOCField;
      }
      set {
        this.isFOCField = value;
      }
    }
    
    /// <remarks/>
    public string FOCComments {
      get {
        return this.fOCCommentsField;
      }
      set {
        this.fOCCommentsField = value;
      }
    }
    
    /// <remarks/>
    public string PortalComments {
      get {
        return this.portalCommentsField;
      }
      set {
        this.portalCommentsField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
    public System.Nullable<int> EditUser {
      get {
        return this.editUserField;
      }
      set {
        this.editUserField = value;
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
    public System.Nullable<int> EstimatedMinutes {
      get {
        return this.estimatedMinutesField;
      }
      set {
        this.estimatedMinutesField = value;
      }
    }
    
    /// <remarks/>
    public bool HasBeenScheduled {
      get {
        return this.hasBeenScheduledField;
      }
      set {
        this.hasBeenScheduledField = value;
      }
    }
    
    /// <remarks/>
    public string AbortCode {
      get {
        return this.abortCodeField;
      }
      set {
        this.abortCodeField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
    public System.Nullable<int> ChannelId {
      get {
        return this.channelIdField;
      }
      set {
        this.channelIdField = value;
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
    public string Engineer {
      get {
        return this.engineerField;
      }
      set {
        this.engineerField = value;
      }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
    public System.Nullable<int> FaciaId {
      get {
        return this.faciaIdField;
      }
      set {
        this.faciaIdField = value;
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
    public OutletDTO Outlet {
      get {
        return this.outletField;
      }
      set {
        this.outletField = value;
      }
    }
    
    /// <remarks/>
    public PortalUserDTO Originator {
      get {
        return this.originatorField;
      }
      set {
        this.originatorField = value;
      }
    }
    
    /// <remarks/>
    public string ProjectCode {
      get {
        return this.projectCodeField;
      }
      set {
        this.projectCodeField = value;
      }
    }
    
    /// <remarks/>
    public ProjectDTO Project {
      get {
        return this.projectField;
      }
      set {
        this.projectField = value;
      }
    }
    
    /// <remarks/>
    public ServiceLevelAgreementDTO ServiceLevelAgreement {
      get {
        return this.serviceLevelAgreementField;
      }
      set {
        this.serviceLevelAgreementField = value;
      }
    }
    
    /// <remarks/>
    public JobStatusDTO Status {
      get {
        return this.statusField;
      }
      set {
        this.statusField = value;
      }
    }
    
    /// <remarks/>
    public StockLedgerDTO[] StockLedgers {
      get {
        return this.stockLedgersField;
      }
      set {
        this.stockLedgersField = value;
      }
    }
    
    /// <remarks/>
    public string Type {
      get {
        return this.typeField;
      }
      set {
        this.typeField = value;
      }
    }
    
    /// <remarks/>
    public TaskDTO[] Tasks {
      get {
        return this.tasksField;
      }
      set {
        this.tasksField = value;
      }
    }
    
    /// <remarks/>
    public InvoiceDTO Invoice {
      get {
        return this.invoiceField;
      }
      set {
        this.invoiceField = value;
      }
    }
    
    /// <remarks/>
    public PickListDTO[] PickLists {
      get {
        return this.pickListsField;
      }
      set {
        this.pickListsField = value;
      }
    }
  }
}
