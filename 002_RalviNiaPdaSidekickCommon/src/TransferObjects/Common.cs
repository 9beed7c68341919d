/*
 * Declares the data shapes exchanged with the service and kept on the device. JsonProperty
 * attributes fix the JSON names, so a C# property can be renamed without changing the wire format.
 * The SQLite Table, PrimaryKey, AutoIncrement and Ignore attributes control how sqlite-net stores
 * the classes marked with Table. The Upload namespace nests into one job payload: JobUploadDTO
 * carries TaskUploadDTO entries, each of which may carry abort, Pat, survey, repair, signature,
 * stock and answer sections. Properties without JsonProperty serialize under their own C# names.
 */
using Newtonsoft.Json;
using SQLite;
using System;
using System.Collections.Generic;

namespace RalviNia.Pda.Sidekick.Common.TransferObjects
{
    /// <summary>
    /// Matches the OAuth 2.0 token response, and BaseServiceAPI sends Code as the bearer token.
    /// </summary>
    public class TokenDTO
    {
        [JsonProperty(PropertyName = "access_token")]
        public string Code { get; set; }

        [JsonProperty(PropertyName = "token_type")]
        public string Type { get; set; }

        /// <summary>
        /// OAuth 2.0 defines expires_in as a lifetime in seconds.
        /// </summary>
        [JsonProperty(PropertyName = "expires_in")]
        public int Life { get; set; }
    }

    /// <summary>
    /// Describes one chunk of a file sent in pieces. Bytes holds the chunk, Offset is where it
    /// starts in the whole file and TotalBytes is the full length.
    /// </summary>
    public class TaskFileUploadDTO
    {
        [JsonProperty(PropertyName = "bytes")]
        public byte[] Bytes { get; set; }

        [JsonProperty(PropertyName = "offset")]
        public long Offset { get; set; }

        [JsonProperty(PropertyName = "totalBytes")]
        public long TotalBytes { get; set; }

        /// <summary>
        /// This is computed rather than stored, yet still serialized as isLastSegment. For example,
        /// Offset 4096 with 1024 bytes and TotalBytes 5120 gives 4096 + 1024 = 5120, so true. A
        /// null Bytes throws when this is read.
        /// </summary>
        [JsonProperty(PropertyName = "isLastSegment")]
        public bool IsLastSegement { get { return Offset + Bytes.Length == TotalBytes; } }
    }

    /// <summary>
    /// Stored in the SQLite table User and also exchanged as JSON.
    /// </summary>
    [Table("User")]
    public class UserDTO
    {
        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(PropertyName = "username")]
        public string Username { get; set; }

        [JsonProperty(PropertyName = "password")]
        public string Password { get; set; }

        /// <summary>
        /// Ignore keeps FirstName and LastName out of the SQLite table, but both still travel in
        /// JSON.
        /// </summary>
        [JsonProperty(PropertyName = "firstName")]
        [Ignore]
        public string FirstName { get; set; }

        [JsonProperty(PropertyName = "lastName")]
        [Ignore]
        public string LastName { get; set; }

        /// <summary>
        /// Has no JsonProperty, so JSON uses the name LastLogin; it is still stored in SQLite.
        /// </summary>
        public DateTime LastLogin { get; set; }
    }

    /// <summary>
    /// Holds a user's position at Moment. LocationTypeId travels under the JSON name
    /// userLocationTypeId.
    /// </summary>
    [Table("UserLocation")]
    public class UserLocationDTO
    {
        [JsonProperty(PropertyName = "userId")]
        public int UserId { get; set; }

        [JsonProperty(PropertyName = "longitude")]
        public double Longitude { get; set; }

        [JsonProperty(PropertyName = "latitude")]
        public double Latitude { get; set; }

        [JsonProperty(PropertyName = "moment")]
        public DateTime Moment { get; set; }

        [JsonProperty(PropertyName = "userLocationTypeId")]
        public int LocationTypeId { get; set; }

        [JsonProperty(PropertyName = "accuracy")]
        public int Accuracy { get; set; }
    }

    /// <summary>
    /// Has no JsonProperty attributes, so any JSON form of it uses the C# property names.
    /// </summary>
    [Table("UserNotification")]
    public class UserNotificationDTO
    {
        /// <summary>
        /// AutoIncrement makes sqlite-net assign Id on insert, so new rows can leave it at 0.
        /// </summary>
        [PrimaryKey(), AutoIncrement()]
        public int Id { get; set; }

        public int UserId { get; set; }

        public int NotificationTypeId { get; set; }

        public string NotificationValue { get; set; }

        public DateTime DateCreated { get; set; }

        public DateTime DateLastReminded { get; set; }

        public bool HasBeenAcknowledged { get; set; }
    }

    [SQLite.Table("UserPdaConfiguration")]
    public class UserPdaConfigurationDTO
    {
        /// <summary>
        /// Unlike the other fields, this has no JsonProperty, so it is serialized as Id.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// The C# and JSON names differ here: TypeId maps to configurationId and CategoryId maps to
        /// configurationType.
        /// </summary>
        [JsonProperty(PropertyName = "configurationId")]
        public int TypeId { get; set; }

        [JsonProperty(PropertyName = "userId")]
        public int UserId { get; set; }

        [JsonProperty(PropertyName = "configurationType")]
        public int CategoryId { get; set; }

        [JsonProperty(PropertyName = "configurationValue")]
        public string Value { get; set; }


    }
}

namespace RalviNia.Pda.Sidekick.Common.TransferObjects.Upload
{
    /// <summary>
    /// Holds only an abort code id and is nested in TaskUploadDTO as abortCodeInfo.
    /// </summary>
    public class AbortCodeUploadDTO
    {
        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }
    }

    /// <summary>
    /// One answer within a questionnaire instance, sent in a task's answers list.
    /// </summary>
    public class AnswerUploadDTO
    {
        [JsonProperty(PropertyName = "questionnaireInstanceId")]
        public int QuestionnaireInstanceId { get; set; }

        [JsonProperty(PropertyName = "questionId")]
        public int QuestionId { get; set; }

        [JsonProperty(PropertyName = "version")]
        public int Version { get; set; }

        [JsonProperty(PropertyName = "answerValue")]
        public string AnswerValue { get; set; }

        [JsonProperty(PropertyName = "score")]
        public int Score { get; set; }

        [JsonProperty(PropertyName = "contribution")]
        public int Contribution { get; set; }

        [JsonProperty(PropertyName = "skipped")]
        public bool Skipped { get; set; }

        [JsonProperty(PropertyName = "dropDownAnswerIds")]
        public List<int> DropDownAnswerIds { get; set; }
    }

    /// <summary>
    /// Has no JsonProperty attributes, so its fields serialize under PascalCase names. For example,
    /// SoftwareVersion nests as an object with major, minor and build.
    /// </summary>
    public class DeviceInformationUploadDTO
    {
        public string Manufacturer { get; set; }

        public string Model { get; set; }

        public string IMEI { get; set; }

        public string IMSI { get; set; }

        public string PhoneNumber { get; set; }

        public string DeviceName { get; set; }

        public string SoftwareName { get; set; }

        public VersionDTO SoftwareVersion { get; set; }

        public VersionDTO OperatingSystem { get; set; }

        public int ApplicationId { get; set; }
    }

    public class DeviceTimeUploadDTO
    {
        public DateTime DeviceTime { get; set; }
    }

    /// <summary>
    /// The nullable CompletedDate and AbortCodeId serialize as null when unset, because Json.NET
    /// writes nulls by default.
    /// </summary>
    public class JobUploadDTO
    {
        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(PropertyName = "jobStatusId")]
        public int JobStatusId { get; set; }

        [JsonProperty(PropertyName = "completedDate")]
        public DateTime? CompletedDate { get; set; }

        [JsonProperty(PropertyName = "engineerComments")]
        public string EngineerComments { get; set; }

        [JsonProperty(PropertyName = "abortCodeId")]
        public int? AbortCodeId { get; set; }

        [JsonProperty(PropertyName = "tasks")]
        public List<TaskUploadDTO> Tasks { get; set; }

        [JsonProperty(PropertyName = "applicationId")]
        public int ApplicationId { get; set; }

        [JsonProperty(PropertyName = "version")]
        public VersionDTO Version { get; set; }
    }

    public class PatIssueUploadDTO
    {
        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "issueDate")]
        public DateTime? IssueDate { get; set; }

    }

    /// <summary>
    /// Nullable booleans let a check stay null, which is distinct from a recorded false.
    /// </summary>
    public class PatResultUploadDTO
    {
        [JsonProperty(PropertyName = "unitCode")]
        public string UnitCode { get; set; }

        [JsonProperty(PropertyName = "paperwork")]
        public bool? Paperwork { get; set; }

        [JsonProperty(PropertyName = "passedVisual")]
        public bool? PassedVisual { get; set; }

        [JsonProperty(PropertyName = "passedEarth")]
        public bool? PassedEarth { get; set; }

        [JsonProperty(PropertyName = "passedBreak")]
        public bool? PassedBreak { get; set; }

        [JsonProperty(PropertyName = "passedFlash")]
        public bool? PassedFlash { get; set; }

        /// <summary>
        /// PatIssueUploadDTO is used both for the single pre-test result and for each power issue.
        /// </summary>
        [JsonProperty(PropertyName = "preTestResult")]
        public PatIssueUploadDTO PreTestResult { get; set; }

        [JsonProperty(PropertyName = "powerIssues")]
        public List<PatIssueUploadDTO> PowerIssues { get; set; }
    }

    public class PatSurveyUploadDTO
    {
        [JsonProperty(PropertyName = "isRequired")]
        public bool IsRequired { get; set; }
    }

    public class RepairTypeUploadDTO
    {
        [JsonProperty(PropertyName = "repairTypeId")]
        public int RepairTypeId { get; set; }
    }

    public class SignatureUploadDTO
    {
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "role")]
        public string Role { get; set; }
    }

    public class StockUploadDTO
    {

        [JsonProperty(PropertyName = "taskStockItemId")]
        public int TaskStockItemId { get; set; }

        [JsonProperty(PropertyName = "stockId")]
        public int StockId { get; set; }

        [JsonProperty(PropertyName = "quantityInstalled")]
        public int QuantityInstalled { get; set; }
    }

    /// <summary>
    /// Section properties such as PatResultData stay null for a task that lacks that section.
    /// </summary>
    public class TaskUploadDTO
    {
        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(PropertyName = "taskTypeId")]
        public int TaskTypeId { get; set; }

        [JsonProperty(PropertyName = "engineerComments")]
        public string EngineerComments { get; set; }

        [JsonProperty(PropertyName = "startDate")]
        public DateTime? StartDate { get; set; }

        [JsonProperty(PropertyName = "finishDate")]
        public DateTime? FinishDate { get; set; }

        [JsonProperty(PropertyName = "photoTaken")]
        public bool PhotoTaken { get; set; }

        [JsonProperty(PropertyName = "actioned")]
        public bool Actioned { get; set; }

        [JsonProperty(PropertyName = "abortCodeInfo")]
        public AbortCodeUploadDTO AbortCodeInfo { get; set; }

        [JsonProperty(PropertyName = "patResultData")]
        public PatResultUploadDTO PatResultData { get; set; }

        [JsonProperty(PropertyName = "patSurveyData")]
        public PatSurveyUploadDTO PatSurveyData { get; set; }

        [JsonProperty(PropertyName = "repairTypeData")]
        public RepairTypeUploadDTO RepairTypeData { get; set; }

        [JsonProperty(PropertyName = "signatureData")]
        public SignatureUploadDTO SignatureData { get; set; }

        [JsonProperty(PropertyName = "stockItems")]
        public List<StockUploadDTO> StockItems { get; set; }

        [JsonProperty(PropertyName = "answers")]
        public List<AnswerUploadDTO> Answers { get; set; }
    }

    public class VersionDTO
    {
        [JsonProperty(PropertyName = "major")]
        public int Major { get; set; }

        [JsonProperty(PropertyName = "minor")]
        public int Minor { get; set; }

        [JsonProperty(PropertyName = "build")]
        public int Build { get; set; }

        /// <summary>
        /// For example, Major 2, Minor 5 and Build 13 give "2.5.13". Json.NET does not use this
        /// method and writes the three fields as an object instead.
        /// </summary>
        public override string ToString()
        {
            return $"{Major}.{Minor}.{Build}";
        }
    }
}
