/*
 * Converts records downloaded to the device (the *PDA types) into local DTOs, and builds the
 * records sent back up. Each Extract method copies fields one-to-one into a new DTO. Optional text
 * that arrives as null is replaced with an empty string, and fields the download does not carry
 * are given fixed starting values. DtoToPda and DeviceInfoConvert go the other way. JobToJobUpload
 * walks a finished job's tasks, reads each completed task's extra data from its serialized XML or
 * through TaskBL, and attaches that task's stock and answers. PopulatePatIssues and PreTestResult
 * turn a PAT test result into issue entries with fixed numeric ids.
 */
using System.Collections.Generic;
using System.Linq;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using RalviNia.Pda.Sidekick.Core.BL;
using RalviNia.Pda.Sidekick.Core.BL.Common;
using RalviNia.Pda.Sidekick.Core.Service;

namespace RalviNia.Pda.Sidekick.Core.DAL
{
    /// <summary>
    /// Holds only static methods and no fields, so no state carries over between calls and the
    /// methods can be called in any order.
    /// </summary>
    public class TypeConverter
    {
        /// <summary>
        /// Builds a job DTO from a downloaded job. EngineerComments always starts empty rather than
        /// being copied, and Instructions falls back to an empty string when null.
        /// </summary>
        public static JobDTO ExtractJobDetails(JobPDA data)
        {
            // A missing SLA type falls back to ServiceLevel.RequiredBy. StatusId goes through
            // Math.Max, so it is never below Downloaded: an incoming status id lower than
            // Downloaded's value is recorded as Downloaded, and an equal or higher one is kept
            // unchanged.
            var job = new JobDTO
                          {
                              AssignedToUserId = data.AssignedToUserId,
                              EngineerComments = string.Empty,
                              Id = data.JobId,
                              Instructions = data.Instructions ?? string.Empty,
                              OutletId = data.OutletId,
                              ProjectId = data.ProjectId,
                              Reference = data.JobRef,
                              RequiredDate = data.RequiredDate,
                              ScheduledDate = data.ScheduledDate,
                              ServiceLevelTypeId = data.SlaTypeId ?? (int)JobBL.ServiceLevel.RequiredBy,
                              StatusId = System.Math.Max(data.JobStatusId, (int)JobBL.JobStatus.Downloaded),
                              TypeId = data.JobTypeId,
                              EstimatedMinutes = data.EstimatedMinutes
                          };
            return job;
        }

        /// <summary>
        /// Every optional text field of the outlet becomes an empty string when null. The post code
        /// is also trimmed, so " X " is stored as "X", and a null post code becomes "" before Trim
        /// is applied.
        /// </summary>
        public static OutletDTO ExtractOutletDetails(JobPDA data)
        {
            return new OutletDTO
                       {

                           AddressOne = data.AddressOne ?? string.Empty,
                           AddressTwo = data.AddressTwo ?? string.Empty,
                           AddressThree = data.AddressThree ?? string.Empty,
                           Id = data.OutletId,
                           Name = data.OutletName ?? string.Empty,
                           PhoneNumber = data.PhoneNumber ?? string.Empty,
                           PostCode = (data.PostCode ?? string.Empty).Trim(),
                           Reference = data.OutletRef ?? string.Empty,
                           ClientId = data.ClientId
                       };
        }

        /// <summary>
        /// Copies the photo rules as they are. Unlike most text fields here, TagRegex and
        /// TagExample are not null-substituted, so a null stays null in the DTO.
        /// </summary>
        public static PhotoTaskDTO ExtractPhotoTaskDetails(PhotoTaskPDA data)
        {
            return new PhotoTaskDTO
                       {
                           TaskId = data.TaskId,
                           TagRegex = data.TagRegex,
                           TagExample = data.TagExample,
                           MinimumPhotoCount = data.MinimumPhotoCount,
                       };
        }

        /// <summary>
        /// Id is always 0. ConfigurationId maps to TypeId and ConfigurationType maps to CategoryId,
        /// so the names do not line up one-to-one between the two types.
        /// </summary>
        public static UserPdaConfigurationDTO ExtractUserConfigurationDetails(UserConfigurationPDA data)
        {
            return new UserPdaConfigurationDTO()
                       {
                           Id = 0,
                           TypeId = data.ConfigurationId,
                           Value = data.ConfigurationValue,
                           CategoryId = data.ConfigurationType,
                           UserId = data.UserId
                       };

        }

        /// <summary>
        /// Null text fields become empty strings and a null shelf count becomes 0. InstallationDate
        /// is copied unchanged, including when it is null.
        /// </summary>
        public static ItlOutletDTO ExtractItlOutletDetails(ITLOutletPDA data)
        {
            return new ItlOutletDTO()
                        {
                            OutletId = data.OutletId,
                            OutletSize = data.OutletSize ?? string.Empty,
                            OutletType = data.OutletType ?? string.Empty,
                            OutletSector = data.OutletSector ?? string.Empty,
                            UnitType = data.UnitType ?? string.Empty,
                            InstallationDate = data.InstallationDate,
                            UnitSize = data.UnitSize ?? string.Empty,
                            Manufacturer = data.Manufacturer ?? string.Empty,
                            NumberOfShelves = data.NumberOfShelves ?? 0,
                        };

        }

        /// <summary>
        /// Flattens PictureQuality into the two separate PhotoHeight and PhotoWidth fields, so
        /// data.PictureQuality must be present. The project manager's name, phone number and job
        /// start prompt are null-substituted with empty strings.
        /// </summary>
        public static ProjectDTO ExtractProjectDetails(ProjectPDA data)
        {
            return new ProjectDTO
                       {
                           Id = data.Id,
                           Code = data.Code,
                           ClientId = data.ClientId,
                           MinimumCommentLength = data.MinimumCommentLength,
                           PhotoHeight = data.PictureQuality.Height,
                           PhotoWidth = data.PictureQuality.Width,
                           ProjectManager = data.ProjectManager ?? string.Empty,
                           ProjectManagerPhoneNumber = data.ProjectManagerPhoneNumber ?? string.Empty,
                           JobStartPrompt = data.JobStartPrompt ?? string.Empty
                       };
        }

        /// <summary>
        /// Links a kit stock id to one of its part stock ids and the quantity of that part in the
        /// kit.
        /// </summary>
        public static StockKitDTO ExtractStockKitDetails(StockKitPDA data)
        {
            return new StockKitDTO
                       {
                           KitStockId = data.KitStockId,
                           PartStockId = data.PartStockId,
                           Quantity = data.Quantity
                       };
        }

        /// <summary>
        /// Copies an abort code row (id, name, owning client). JobToJobUpload later sends the
        /// chosen abort code's id back at job level.
        /// </summary>
        public static AbortCodeDTO ExtractAbortCodeDetails(AbortCodePDA data)
        {
            return new AbortCodeDTO
                       {
                           Id = data.Id,
                           Name = data.Name,
                           ClientId = data.ClientId
                       };
        }

        /// <summary>
        /// Copies a repair type row (id, name, owning client), with no null substitution on Name.
        /// </summary>
        public static RepairTypeDTO ExtractRepairTypeDetails(RepairTypePDA data)
        {
            return new RepairTypeDTO
                       {
                           Id = data.Id,
                           Name = data.Name,
                           ClientId = data.ClientId
                       };
        }

        /// <summary>
        /// Copies a stock category row (id, name, owning client), with no null substitution on
        /// Name.
        /// </summary>
        public static StockCategoryDTO ExtractStockCategoryDetails(StockCategoryPDA data)
        {
            return new StockCategoryDTO
                       {
                           Id = data.Id,
                           Name = data.Name,
                           ClientId = data.ClientId
                       };
        }

        /// <summary>
        /// Links a task to a questionnaire instance and the questionnaire id and version it was
        /// published with.
        /// </summary>
        public static TaskQuestionnaireDTO ExtractTaskQuestionnaireDetails(TaskQuestionnairePDA data)
        {
            return new TaskQuestionnaireDTO
                       {
                           InstanceId = data.InstanceId,
                           TaskId = data.TaskId,
                           QuestionnaireId = data.QuestionnaireId,
                           Version = data.Version
                       };
        }

        /// <summary>
        /// UserId comes from the engineerUserId argument, not from the record, so the caller
        /// decides whose holding this is. The five quantity buckets are copied unchanged.
        /// </summary>
        public static StockHoldingDTO ExtractStockHoldingDetails(int engineerUserId, StockHoldingPDA data)
        {
            return new StockHoldingDTO
                       {
                           UserId = engineerUserId,
                           StockId = data.StockId,
                           UsableQuantity = data.UsableQuantity,
                           UpliftQuantity = data.UpliftQuantity,
                           ReturnsQuantity = data.ReturnsQuantity,
                           StorageQuantity = data.StorageQuantity,
                           TransferQuantity = data.TransferQuantity
                       };
        }

        /// <summary>
        /// Copies a pre-filled answer for one question within one questionnaire instance.
        /// </summary>
        public static QuestionPrePopulationDTO ExtractPrePopulationDetails(QuestionPrePopulationPDA data)
        {
            return new QuestionPrePopulationDTO()
                       {
                           QuestionnaireInstanceId = data.QuestionnaireInstanceId,
                           QuestionId = data.QuestionId,
                           Answer = data.Answer
                       };
        }

        /// <summary>
        /// EngineerComments and XmlFromPda always start empty. JobToJobUpload deserializes
        /// XmlFromPda for completed Signature, JobAbort, Repair and PatSurvey tasks, so it must
        /// hold valid XML for those types before the job is uploaded.
        /// </summary>
        public static TaskDTO ExtractTaskDetails(TaskPDA data)
        {
            return new TaskDTO
                       {
                           Id = data.Id,
                           Instructions = data.Instructions,
                           JobId = data.JobId,
                           Ordinal = data.Ordinal,
                           TypeId = data.TypeId,
                           EngineerComments = string.Empty,
                           XmlFromPda = string.Empty
                       };
        }

        /// <summary>
        /// Copies the version numbers and Url describing the current application build.
        /// </summary>
        public static CurrentVersionDTO ExtractCurrentVersionDetails(CurrentVersionPDA data)
        {
            return new CurrentVersionDTO
                       {
                           Major = data.Major,
                           Minor = data.Minor,
                           Build = data.Build,
                           Url = data.Url
                       };
        }

        /// <summary>
        /// QuantityInstalled starts as null and CreatedLocally as false, marking the row as
        /// downloaded rather than added on the device. When the job is uploaded, a null installed
        /// quantity is sent as 0.
        /// </summary>
        public static TaskStockDTO ExtractTaskStockDetails(TaskStockPDA data)
        {
            return new TaskStockDTO()
                       {
                           QuantityInstalled = null,
                           QuantityRequested = data.QuantityRequested,
                           StockId = data.StockId,
                           TaskId = data.TaskId,
                           CreatedLocally = false
                       };
        }

        /// <summary>
        /// Copies a questionnaire header (id, version, name).
        /// </summary>
        public static PublishedQuestionnaireDTO ExtractQuestionnaireDetails(QuestionnairePDA data)
        {
            return new PublishedQuestionnaireDTO
                       {
                           Id = data.Id,
                           Version = data.Version,
                           Name = data.Name
                       };
        }

        /// <summary>
        /// Copies a client's id and name.
        /// </summary>
        public static ClientDTO ExtractClientDetails(ClientInformationPDA data)
        {
            return new ClientDTO
                       {
                           Id = data.Id,
                           Name = data.Name
                       };
        }

        /// <summary>
        /// Copies a question, including its skip target and skip condition, its answer type, and
        /// its optional drop-down type and store area.
        /// </summary>
        public static PublishedQuestionDTO ExtractQuestionDetails(QuestionPDA data)
        {
            return new PublishedQuestionDTO
                       {
                           AnswerTypeId = data.AnswerTypeId,
                           DropDownTypeId = data.DropDownTypeId,
                           Id = data.Id,
                           Ordinal = data.Ordinal,
                           QuestionnaireId = data.QuestionnaireId,
                           StoreAreaId = data.StoreAreaId,
                           Text = data.Text,
                           Version = data.Version,
                           SkipId = data.SkipId,
                           SkipCondition = data.SkipCondition
                       };
        }

        /// <summary>
        /// Copies a drop-down list type's id and name.
        /// </summary>
        public static DropDownTypeDTO ExtractDropDownTypeDetails(DropDownTypePDA data)
        {
            return new DropDownTypeDTO
                       {
                           Id = data.Id,
                           Name = data.Name
                       };
        }

        /// <summary>
        /// Copies a store area's id and name.
        /// </summary>
        public static StoreAreaDTO ExtractStoreAreaDetails(StoreAreaPDA data)
        {
            return new StoreAreaDTO
                       {
                           Id = data.Id,
                           Name = data.Name
                       };
        }

        /// <summary>
        /// Copies one drop-down option. ParentId is carried across so options can refer to a parent
        /// option.
        /// </summary>
        public static DropDownAnswerDTO ExtractDropDownAnswerDetails(DropDownAnswerPDA data)
        {
            return new DropDownAnswerDTO
                       {
                           Id = data.Id,
                           DropDownTypeId = data.DropDownTypeId,
                           Text = data.Text,
                           ParentId = data.ParentId
                       };
        }

        /// <summary>
        /// Copies a stock item. IsKit marks items whose parts are listed through the stock kit
        /// rows.
        /// </summary>
        public static StockDTO ExtractStockDetails(StockPDA data)
        {
            return new StockDTO
                       {
                           CategoryId = data.CategoryId,
                           ClientId = data.ClientId,
                           Code = data.Code,
                           Description = data.Description,
                           Id = data.Id,
                           IsKit = data.IsKit
                       };
        }

        /// <summary>
        /// Copies the user's id, user name and password exactly as they were downloaded.
        /// </summary>
        public static UserDTO ExtractUserDetails(UserPDA data)
        {
            return new UserDTO
                       {
                           Id = data.Id,
                           Username = data.Username,
                           Password = data.Password
                       };
        }

        /// <summary>
        /// Uploaded is always set to true, so a timing entry that came from a download is not
        /// treated as still waiting to be sent. A null Description becomes an empty string.
        /// </summary>
        public static TimingDTO ExtractTimingDetails(TimingEntryPda data)
        {
            return new TimingDTO
            {
                TypeId = data.TypeId,
                UserId = data.UserId,
                StartTime = data.StartTime,
                EndTime = data.EndTime,
                Moment = data.Moment,
                Uploaded = true,
                Description = data.Description ?? string.Empty
            };
        }

        /// <summary>
        /// Converts a location for upload. Latitude and Longitude go through explicit decimal
        /// casts, and the DTO's LocationTypeId becomes UserLocationTypeId.
        /// </summary>
        public static UserLocationPDA DtoToPda(UserLocationDTO location)
        {
            return new UserLocationPDA
            {
                Latitude = (decimal)location.Latitude,
                Longitude = (decimal)location.Longitude,
                Moment = location.Moment,
                Accuracy = location.Accuracy,
                UserLocationTypeId = location.LocationTypeId
            };
        }
        
        /// <summary>
        /// Reverse of ExtractTimingDetails. The Uploaded flag is not carried across, and
        /// Description is copied as is, with no null substitution.
        /// </summary>
        public static TimingEntryPda DtoToPda(TimingDTO timing)
        {
            return new TimingEntryPda
            {
                TypeId = timing.TypeId,
                UserId = timing.UserId,
                StartTime = timing.StartTime,
                EndTime = timing.EndTime,
                Moment = timing.Moment,
                Description = timing.Description
            };
        }

        /// <summary>
        /// Copies the phone details, then builds two new VersionPDA objects from the software and
        /// operating system versions component by component. Both version objects on info must be
        /// present.
        /// </summary>
        public static DeviceInfoPDA DeviceInfoConvert(PhoneInformation info)
        {
            return new DeviceInfoPDA() { Manufacturer = info.Manufacturer, Model = info.Model, IMEI = info.IMEI, IMSI = info.IMSI, PhoneNumber = info.PhoneNumber, DeviceName = info.DeviceName, SoftwareName = info.SoftwareName, SoftwareVersion = new VersionPDA() { Build = info.SoftwareVersion.Build, Major = info.SoftwareVersion.Major, Minor = info.SoftwareVersion.Minor }, OperatingSystem = new VersionPDA() { Major = info.OperatingSystemVersion.Major, Minor = info.OperatingSystemVersion.Minor, Build = info.OperatingSystemVersion.Build } };

        }

        /// <summary>
        /// Requires a completed date and throws ApplicationException before doing any other work if
        /// there is none. The upload contains one entry per task in tasks, in input order. Each
        /// entry gets the stock rows and answers whose TaskId matches it.
        /// </summary>
        public static JobUploadPDA JobToJobUpload(JobDTO job, IEnumerable<TaskDTO> tasks, List<TaskStockDTO> taskStock, List<AnswerDTO> answers)
        {
            if (job.CompletedDate == null)
            {
                throw new System.ApplicationException("Completed date does not have value - error.");
            }

            var jobPdaUpload = new JobUploadPDA();

            // Looks up the questionnaire version once per distinct task id among the answers.
            // Answers for tasks 7, 7 and 9 cause two lookups, keyed 7 and 9. Tasks with no answers
            // are never looked up.
            var versionInfo = answers.Select(a => a.TaskId)
                                     .Distinct()
                                     .ToDictionary(taskId => taskId, taskId => QuestionnaireBL.FindInstanceByTaskId(taskId).Version);

            // Value is safe here because a null CompletedDate was rejected above.
            jobPdaUpload.CompletedDate = job.CompletedDate.Value;
            jobPdaUpload.EngineerComments = job.EngineerComments;
            jobPdaUpload.Id = job.Id;
            jobPdaUpload.JobStatusId = job.StatusId;

            var tasksUpload = new List<TaskUploadPDA>();

            foreach (var task in tasks)
            {
                var newTask = new TaskUploadPDA();

                // Optional task dates are set only when present; otherwise the upload fields keep
                // their defaults.
                if (task.Actioned.HasValue) newTask.Actioned = task.Actioned.Value;
                newTask.EngineerComments = task.EngineerComments;
                if (task.Finished.HasValue) newTask.FinishDate = task.Finished.Value;
                newTask.PhotoTaken = task.PhotoTaken;
                if (task.Started.HasValue) newTask.StartDate = task.Started.Value;
                newTask.Id = task.Id;
                newTask.TaskTypeId = task.TypeId;

                // Only completed tasks get type-specific data. Unfinished tasks, and completed
                // tasks of any other type, are sent without it.
                if (task.Completed)
                {
                    switch (task.TypeId)
                    {
                        case (int)TaskBL.TaskType.Signature:
                            // The signature is stored on the task as XML; only the signer's name
                            // and role are sent.
                            var signatureData = Serialisation.Deserialize<SignatureData>(task.XmlFromPda);
                            newTask.SignatureData = new SignatureDataUploadPDA
                                                        {
                                                            Name = signatureData.Name,
                                                            Role = signatureData.Role
                                                        };
                            break;
                        case (int)TaskBL.TaskType.PatTest:
                            // PAT test results are read through TaskBL by task id, not from the
                            // task's XML.
                            var pattestData = TaskBL.FindPatTestByTaskId(task.Id);

                            newTask.PatResultData = PopulatePatIssues(pattestData);

                            break;
                        case (int)TaskBL.TaskType.JobAbort:
                            var abortData = Serialisation.Deserialize<AbortCodeInfo>(task.XmlFromPda);
                            newTask.AbortCodeInfo = new AbortCodeInfoUploadPDA
                                                        {
                                                            Id = abortData.Id
                                                        };
                            // The abort code is also set on the job itself. If a job has more than
                            // one completed abort task, the last one in the task list sets it.
                            jobPdaUpload.AbortCodeId = abortData.Id;
                            break;
                        case (int)TaskBL.TaskType.Repair:
                            var repairTypeData = Serialisation.Deserialize<RepairTypeData>(task.XmlFromPda);
                            newTask.RepairTypeData = new RepairTypeDataUploadPDA
                                                         {
                                                             RepairTypeId = repairTypeData.RepairTypeId
                                                         };
                            break;
                        case (int)TaskBL.TaskType.PatSurvey:

                            // Required from the survey XML is sent as IsRequired.
                            var patSurveyData = Serialisation.Deserialize<PatSurveyData>(task.XmlFromPda);
                            newTask.PatSurveyData = new PatSurveyDataUploadPDA
                                                        {
                                                            IsRequired = patSurveyData.Required
                                                        };
                            break;
                    }
                }

                // Matches stock rows on the new task's id, which equals task.Id. A null installed
                // quantity is sent as 0, so a requested item that was never installed reports 0.
                newTask.StockItems = taskStock
                    .Where(ts => ts.TaskId == newTask.Id)
                    .ToList()
                    .Select(taskStockItem => new StockUploadPDA
                                                 {
                                                     QuantityInstalled = taskStockItem.QuantityInstalled ?? 0,
                                                     StockId = taskStockItem.StockId
                                                 }).ToArray();

                // Each answer's version is taken from versionInfo and narrowed to byte. In an
                // unchecked context, a version above 255 would wrap, so 256 would be sent as 0.
                newTask.Answers = answers
                    .Where(a => a.TaskId == task.Id)
                    .ToList()
                    .Select(answer => new AnswerUploadPDA
                                          {
                                              QuestionnaireInstanceId = answer.InstanceId,
                                              QuestionId = answer.QuestionId,
                                              Version = (byte)versionInfo[answer.TaskId],
                                              AnswerValue = answer.Value,
                                              Skipped = answer.Skipped
                                          }).ToArray();

                tasksUpload.Add(newTask);
            }

            // The collected entries become the job's task array.
            jobPdaUpload.Tasks = tasksUpload.ToArray();

            return jobPdaUpload;
        }

        /// <summary>
        /// Builds the PAT upload record: the test result flags, the pre-test issue and a list of
        /// power issues. Any exception raised inside, including PreTestResult's unexpected-value
        /// exception, is replaced by an ApplicationException with a fixed message, and the original
        /// exception is not attached to it.
        /// </summary>
        private static PatResultUploadPDA PopulatePatIssues(PatTestResults result)
        {
            try
            {
                var data = new PatResultUploadPDA()
                               {
                                   Paperwork = result.PaperworkCompleted,
                                   PassedBreak = result.BreakResult,
                                   PassedEarth = result.EarthResult,
                                   PassedFlash = result.FlashResult,
                                   PassedVisual = result.VisualResult,
                                   UnitCode = result.UnitCode,
                                   PreTestResult = PreTestResult(result)
                               };

                // Keyed by fixed issue ids. Each flag adds its own distinct key at most once, so
                // Add can never hit a duplicate. For example, SocketFailedIssue and
                // OtherCommentIssue both set give entries 3 and 0.
                var powerIssues = new Dictionary<int, string>();

                if (result.SocketNoAccessIssue)
                {
                    powerIssues.Add(2, "Socket cannot be accessed");
                }

                if (result.SocketFailedIssue)
                {
                    powerIssues.Add(3, "Socket test failed");
                }

                if (result.PowerNoAccessIssue)
                {
                    powerIssues.Add(4, "All or part of cable cannot be accessed");
                }

                if (result.CantRemoveHeaderIssue)
                {
                    powerIssues.Add(5, "Header panel cannot be opened");
                }

                if (result.OtherCommentIssue)
                {
                    powerIssues.Add(0, "Other");
                }

                // Turns each id and label pair into an upload issue. If no flag is set, the result
                // is an empty array rather than null.
                data.PowerIssues = powerIssues.Select(i =>
                                                      new PatIssueUploadPDA
                                                          {
                                                              Id = i.Key,
                                                              Name = i.Value
                                                          }).ToArray();

                return data;
            }
            catch (System.Exception)
            {
                throw new System.ApplicationException("Unable to populate pre-test/power issues!");
            }
        }

        /// <summary>
        /// Maps the pre-test requirement to one issue with a fixed id and label. Only AlreadyTested
        /// carries a date, the test's expiry date; all other issues have a null IssueDate.
        /// </summary>
        protected static PatIssueUploadPDA PreTestResult(PatTestResults result)
        {
            switch (result.PreStepRequirement)
            {
                case PatTestResults.Requirements.AlreadyTested:
                    return
                        new PatIssueUploadPDA
                            {
                                Id = 2,
                                IssueDate = result.ExpiryDate,
                                Name = "Already tested"
                            };
                case PatTestResults.Requirements.Continue:
                    // Continue means there is no pre-test issue, so PreTestResult is left null in
                    // the upload.
                    return null;
                case PatTestResults.Requirements.Hardwired:
                    return
                        new PatIssueUploadPDA
                            {
                                Id = 1,
                                IssueDate = null,
                                Name = "Hardwired"
                            };
                case PatTestResults.Requirements.NoPaperWork:
                    return
                        new PatIssueUploadPDA
                            {
                                Id = 5,
                                IssueDate = null,
                                Name = "No paperwork"
                            };
                case PatTestResults.Requirements.OtherWithComment:
                    return
                        new PatIssueUploadPDA
                            {
                                Id = 6,
                                IssueDate = null,
                                Name = "Other (comment)"
                            };
                case PatTestResults.Requirements.TesterUnavilable:
                    return
                        new PatIssueUploadPDA
                            {
                                Id = 4,
                                IssueDate = null,
                                Name = "Tester unavailable"
                            };
                case PatTestResults.Requirements.TestPostponed:
                    return
                        new PatIssueUploadPDA
                            {
                                Id = 3,
                                IssueDate = null,
                                Name = "Test postponed"
                            };
                default:
                    // Any requirement value not listed above throws. When called from
                    // PopulatePatIssues, this exception is replaced by that method's own message.
                    throw new System.ApplicationException(string.Format("Unexpected pre test result (pat test): {0}", result.PreStepRequirement));
            }
        }
    }
}
