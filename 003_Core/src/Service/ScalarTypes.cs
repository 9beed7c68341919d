/*
 * Holds the data types carried by the Scalar web service calls: a result code, the records the
 * client downloads and the records it uploads. They are plain property bags with public setters
 * and implicit parameterless constructors, which the XmlSerializer needs to create them from a
 * reply and to write them into a request. Each one carries the same XmlType namespace. Nesting is
 * the only link between types shown here. A questionnaire holds its questions, drop-down types and
 * store areas. Client information holds stock information. A job upload holds task uploads, each
 * with its own optional sections.
 */
using System;
using System.Xml.Serialization;

namespace RalviNia.Pda.Sidekick.Core.Service
{
    #region Results

    /// <summary>
    /// Serialized by member name, so the XML carries "Success" or "Fail". Renaming a member changes
    /// what is sent and read, and an unknown name in a reply makes deserialization throw.
    /// </summary>
    [XmlType(Namespace = "http://tempuri.org/")]
    public enum RequestStatus
    {
        Success,
        Fail
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class ScalarResult
    {
        /// <summary>
        /// Success is the enum's default (value 0), so a reply with no ResultCode element reads as
        /// Success.
        /// </summary>
        public RequestStatus ResultCode { get; set; }
    }

    #endregion

    #region Download Types

    /// <summary>
    /// Property names double as XML element names, so renaming one breaks matching with the
    /// service. A reply element with no matching property is skipped rather than raising an error.
    /// </summary>
    [XmlType(Namespace = "http://tempuri.org/")]
    public class UserPDA
    {
        public int Id { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class UserConfigurationPDA
    {
        public int ConfigurationId { get; set; }
        public string ConfigurationValue { get; set; }
        public int ConfigurationType { get; set; }
        public int UserId { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class JobPDA
    {
        public int JobId { get; set; }
        public int AssignedToUserId { get; set; }
        public string Instructions { get; set; }
        public int OutletId { get; set; }
        public int ProjectId { get; set; }
        public string JobRef { get; set; }
        /// <summary>
        /// A non-nullable DateTime is always written, with its Kind in the text: an offset for
        /// Local, Z for Utc, and nothing for Unspecified. The Kind of the value set here therefore
        /// decides what the service receives.
        /// </summary>
        public DateTime RequiredDate { get; set; }
        public DateTime ScheduledDate { get; set; }
        /// <summary>
        /// A null nullable value is written as a nil element rather than omitted, and it reads back
        /// as null.
        /// </summary>
        public int? SlaTypeId { get; set; }
        public int JobStatusId { get; set; }
        public int JobTypeId { get; set; }
        public int? EstimatedMinutes { get; set; }
        /// <summary>
        /// A null string is left out of the XML entirely, and a missing element reads back as null.
        /// </summary>
        public string AddressOne { get; set; }
        public string AddressTwo { get; set; }
        public string AddressThree { get; set; }
        public string OutletName { get; set; }
        public string PhoneNumber { get; set; }
        public string PostCode { get; set; }
        public string OutletRef { get; set; }
        public int ClientId { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class TaskPDA
    {
        public int Id { get; set; }
        public string Instructions { get; set; }
        public int JobId { get; set; }
        public int Ordinal { get; set; }
        public int TypeId { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class PhotoTaskPDA
    {
        public int TaskId { get; set; }
        public string TagRegex { get; set; }
        public string TagExample { get; set; }
        public int MinimumPhotoCount { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class TaskStockPDA
    {
        public int TaskId { get; set; }
        public int StockId { get; set; }
        public int QuantityRequested { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class TaskQuestionnairePDA
    {
        public int InstanceId { get; set; }
        public int TaskId { get; set; }
        public int QuestionnaireId { get; set; }
        public int Version { get; set; }
    }

    /// <summary>
    /// Nested in ProjectPDA as PictureQuality; when that property is null, the whole element is
    /// absent.
    /// </summary>
    [XmlType(Namespace = "http://tempuri.org/")]
    public class PictureQualityDTO
    {
        public int Height { get; set; }
        public int Width { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class ProjectPDA
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public int ClientId { get; set; }
        public int MinimumCommentLength { get; set; }
        public PictureQualityDTO PictureQuality { get; set; }
        public string ProjectManager { get; set; }
        public string ProjectManagerPhoneNumber { get; set; }
        public string JobStartPrompt { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class QuestionnairePDA
    {
        public int Id { get; set; }
        public int Version { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Each array is written as a wrapper element with one child per item, named after the item
        /// type. A missing wrapper reads back as null and an empty one as an empty array, so code
        /// reading these arrays has to allow for null.
        /// </summary>
        public QuestionPDA[] Questions { get; set; }
        public DropDownTypePDA[] DropDownTypes { get; set; }
        public StoreAreaPDA[] StoreAreas { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class QuestionPDA
    {
        public int Id { get; set; }
        public int QuestionnaireId { get; set; }
        public int Version { get; set; }
        public int Ordinal { get; set; }
        public string Text { get; set; }
        public int AnswerTypeId { get; set; }
        public int? DropDownTypeId { get; set; }
        public int? StoreAreaId { get; set; }
        public int? SkipId { get; set; }
        /// <summary>
        /// Three states: true, false, or null, which is sent as nil.
        /// </summary>
        public bool? SkipCondition { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class DropDownTypePDA
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public DropDownAnswerPDA[] Answers { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class DropDownAnswerPDA
    {
        public int Id { get; set; }
        public int DropDownTypeId { get; set; }
        public string Text { get; set; }
        public int? ParentId { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class StoreAreaPDA
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class QuestionPrePopulationPDA
    {
        public int QuestionnaireInstanceId { get; set; }
        public int QuestionId { get; set; }
        public string Answer { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class ClientInformationPDA
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public AbortCodePDA[] AbortCodes { get; set; }
        public RepairTypePDA[] RepairTypes { get; set; }
        /// <summary>
        /// The same type that FindStockInformation returns on its own, nested here inside the
        /// client record.
        /// </summary>
        public StockInformationPDA StockInformation { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class AbortCodePDA
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int ClientId { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class RepairTypePDA
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int ClientId { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class StockInformationPDA
    {
        public StockPDA[] Stock { get; set; }
        public StockCategoryPDA[] Category { get; set; }
        public StockKitPDA[] KitDefinition { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class StockPDA
    {
        public int Id { get; set; }
        public int ClientId { get; set; }
        public int? CategoryId { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public bool IsKit { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class StockCategoryPDA
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int ClientId { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class StockKitPDA
    {
        public int KitStockId { get; set; }
        public int PartStockId { get; set; }
        public int Quantity { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class StockHoldingPDA
    {
        public int StockId { get; set; }
        public int UsableQuantity { get; set; }
        public int UpliftQuantity { get; set; }
        public int ReturnsQuantity { get; set; }
        public int StorageQuantity { get; set; }
        public int TransferQuantity { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class ITLOutletPDA
    {
        public int OutletId { get; set; }
        public string OutletSize { get; set; }
        public string OutletType { get; set; }
        public string OutletSector { get; set; }
        public string UnitType { get; set; }
        public string UnitSize { get; set; }
        public string Manufacturer { get; set; }
        public DateTime? InstallationDate { get; set; }
        public int? NumberOfShelves { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class SystemTimePDA
    {
        /// <summary>
        /// After reading, the Kind of Date follows how the service wrote it. With an offset it
        /// reads as Local, converted to the device's time zone; with Z it reads as Utc; with
        /// neither it reads as Unspecified.
        /// </summary>
        public DateTime Date { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class CurrentVersionPDA
    {
        /// <summary>
        /// Holds the same three numbers as VersionPDA plus Url, but it is a separate type, so the
        /// two cannot stand in for each other in the XML.
        /// </summary>
        public int Major { get; set; }
        public int Minor { get; set; }
        public int Build { get; set; }
        public string Url { get; set; }
    }

    #endregion

    #region Upload Types

    [XmlType(Namespace = "http://tempuri.org/")]
    public class TimingEntryPda
    {
        public int TypeId { get; set; }
        public int UserId { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public DateTime Moment { get; set; }
        public string Description { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class UserLocationPDA
    {
        /// <summary>
        /// Declared as decimal, so a coordinate held as a double needs an explicit conversion, such
        /// as (decimal)51.5, before it can be stored.
        /// </summary>
        public decimal Latitude { get; set; }
        public decimal Longitude { get; set; }
        public DateTime Moment { get; set; }
        public int Accuracy { get; set; }
        public int UserLocationTypeId { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class VersionPDA
    {
        public int Major { get; set; }
        public int Minor { get; set; }
        public int Build { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class DeviceInfoPDA
    {
        public string Manufacturer { get; set; }
        public string Model { get; set; }
        public string IMEI { get; set; }
        public string IMSI { get; set; }
        public string PhoneNumber { get; set; }
        public string DeviceName { get; set; }
        public string SoftwareName { get; set; }
        /// <summary>
        /// VersionPDA serves both this property and OperatingSystem below.
        /// </summary>
        public VersionPDA SoftwareVersion { get; set; }
        public VersionPDA OperatingSystem { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class JobUploadPDA
    {
        public int Id { get; set; }
        public int JobStatusId { get; set; }
        public DateTime CompletedDate { get; set; }
        public string EngineerComments { get; set; }
        public int? AbortCodeId { get; set; }
        /// <summary>
        /// Each task entry has optional sections; any left null is omitted from the request.
        /// </summary>
        public TaskUploadPDA[] Tasks { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class TaskUploadPDA
    {
        public int Id { get; set; }
        public int TaskTypeId { get; set; }
        public bool Actioned { get; set; }
        public bool PhotoTaken { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime FinishDate { get; set; }
        public string EngineerComments { get; set; }
        public SignatureDataUploadPDA SignatureData { get; set; }
        public PatResultUploadPDA PatResultData { get; set; }
        public AbortCodeInfoUploadPDA AbortCodeInfo { get; set; }
        public RepairTypeDataUploadPDA RepairTypeData { get; set; }
        public PatSurveyDataUploadPDA PatSurveyData { get; set; }
        public StockUploadPDA[] StockItems { get; set; }
        public AnswerUploadPDA[] Answers { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class SignatureDataUploadPDA
    {
        public string Name { get; set; }
        public string Role { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class AbortCodeInfoUploadPDA
    {
        public int Id { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class RepairTypeDataUploadPDA
    {
        public int RepairTypeId { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class PatSurveyDataUploadPDA
    {
        public bool IsRequired { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class StockUploadPDA
    {
        public int StockId { get; set; }
        public int QuantityInstalled { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class AnswerUploadPDA
    {
        public int QuestionnaireInstanceId { get; set; }
        public int QuestionId { get; set; }
        /// <summary>
        /// A byte, so it holds 0 to 255, while Version in QuestionPDA and TaskQuestionnairePDA is
        /// an int.
        /// </summary>
        public byte Version { get; set; }
        public string AnswerValue { get; set; }
        public bool Skipped { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class PatResultUploadPDA
    {
        public string UnitCode { get; set; }
        public bool Paperwork { get; set; }
        /// <summary>
        /// Nullable, so each check is sent as true, false or nil, unlike Paperwork, which is always
        /// true or false.
        /// </summary>
        public bool? PassedVisual { get; set; }
        public bool? PassedEarth { get; set; }
        public bool? PassedFlash { get; set; }
        public bool? PassedBreak { get; set; }
        /// <summary>
        /// PatIssueUploadPDA serves both a single PreTestResult and the PowerIssues array.
        /// </summary>
        public PatIssueUploadPDA PreTestResult { get; set; }
        public PatIssueUploadPDA[] PowerIssues { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class PatIssueUploadPDA
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public DateTime? IssueDate { get; set; }
    }

    #endregion
}
