/*
 * Synchronises one user's local store with a remote service and reports progress through an
 * optional event handler. DownloadData pulls configuration, jobs, outlets, tasks, questionnaires,
 * clients and stock in a fixed order, saving each batch before fetching the next, then prunes
 * local data; if it fails after jobs were saved, it deletes the freshly downloaded jobs.
 * UploadJobs pushes each completed job back: it first swaps local negative task ids for server
 * ids, then sends the task files in chunks, then sends the job payload and marks the job Uploaded.
 * Smaller entry points check clock drift against the server, exchange timing records, upload
 * device details, and decide whether a software update is needed or allowed. The class has no
 * fields; all state lives in the local store reached through the BL and DAL classes and in the
 * Service calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using RalviNia.Pda.Sidekick.Core.BL.Enums;
using RalviNia.Pda.Sidekick.Core.DAL;
using RalviNia.Pda.Sidekick.Core.Service;

namespace RalviNia.Pda.Sidekick.Core.BL
{
	using Service = RalviNia.Pda.Sidekick.Core.DAL.Service;

	public static class DataSyncronisationBL
	{
		/// <summary>
		/// The member order is significant: FireUpdate casts the value to int for both ActionIndex
		/// and MessageIndex, so reordering or inserting members shifts the indexes that handlers
		/// receive.
		/// </summary>
		public enum DownloadProgress
		{
			Initialising,
			DownloadingConfiguration,
			SavingConfiguration,
			GatheringData,
			DownloadingJobs,
			SavingJobs,
			SavingOutlets,
			DownloadingTasks,
			SavingTasks,
			DownloadingPhotoTasks,
			SavingPhotoTasks,
			DownloadingTaskStock,
			SavingTaskStock,
			DownloadingProjects,
			SavingProjects,
			DownloadingQuestionnaireTasks,
			SavingQuestionnaireTasks,
			DownloadingQuestionnaires,
			SavingQuestionnaires,
			DownloadingPrePopulation,
			SavingPrePopulation,
			DownloadingClients,
			SavingClients,
			DownloadingAdditionalClientData,
			SavingAdditionalClientData,
			DownloadingStockHolding,
			SavingStockHolding,
			DownloadingAdditionalStock,
			SavingAdditionalStock,
			PerformingMaintenance,
			Repairing,
			Complete
		}

		/// <summary>
		/// A null handler is allowed and simply skips reporting. The sender is always null because
		/// the class is static.
		/// </summary>
		private static void FireUpdate(EventHandler<ActionProgressEventArgs> update, DownloadProgress current, double progress)
		{
			if (update != null)
			{
				update(null, new ActionProgressEventArgs {ActionIndex = (int) current, MessageIndex = (int) current, Progress = progress});
			}
		}

		/// <summary>
		/// As with DownloadProgress, the integer value of each member is what handlers receive as
		/// ActionIndex and MessageIndex.
		/// </summary>
		public enum UploadProgress
		{
			UploadingJobs,
			UploadingJob,
			UploadingFile,
			Complete
		}

		public enum UploadResult
		{
			Success,
			PartiallyComplete,
			FileNotFound,
			Fail
		}

		/// <summary>
		/// The extra tag carries context for the handler: UploadJob and UploadTaskFiles pass the
		/// job id as text, UploadTaskFile passes "current/total" file counts, and the job-list
		/// updates pass an empty string.
		/// </summary>
		private static void FireUpdate(EventHandler<ActionProgressEventArgs> update, UploadProgress current, double progress, string tag)
		{
			if (update != null)
			{
				update(null, new ActionProgressEventArgs {ActionIndex = (int) current, MessageIndex = (int) current, Progress = progress, Tag = tag});
			}
		}

		/// <summary>
		/// Returns true when every step succeeds, and false when a questionnaire or client lookup
		/// comes back null. Any other exception is logged, triggers rollback if jobs were already
		/// saved, and is rethrown. Progress moves from 0 to 1 in fixed fractions, and a failure is
		/// reported as Repairing at 0 followed by Complete at 1.
		/// </summary>
		public static bool DownloadData(EventHandler<ActionProgressEventArgs> update, int userId)
		{
			// The flag is set only after job rows have been written and is cleared once every
			// download is saved. While it is set, both catch blocks delete this user's jobs still
			// in Downloaded status and prune, so a half-finished download does not leave new jobs
			// behind.
			var savePendingJobs = false;

			try
			{
				FireUpdate(update, DownloadProgress.Initialising, 0.00);

				//Selecting user configuration
				UserDTO user = UserBL.FindById(userId);
				// This throw lands in the general catch before any job is saved, so nothing is
				// rolled back and the exception reaches the caller.
				if (user == null)
				{
					throw new ApplicationException(string.Format("User was null - Id value: {0}", userId));
				}

				//Downloading configuration
				FireUpdate(update, DownloadProgress.DownloadingConfiguration, 0.02);
				var userConfigurationInfo = Service.GetConfigurationData(user.Username, user.Password);

				//Preparing user config data for saving
				FireUpdate(update, DownloadProgress.SavingConfiguration, 0.04);
				List<UserPdaConfigurationDTO> configurationDetails = userConfigurationInfo.Select(TypeConverter.ExtractUserConfigurationDetails).ToList();

				//Save configuration data
				if (!PersistUserConfigInformation(userId, configurationDetails))
				{
					throw new ApplicationException("Error saving/updating configuration data.");
				}

				// Jobs and tasks in these statuses carry work done on the device. Their ids are
				// excluded from the deletes and overwrites in the Persist methods below.
				FireUpdate(update, DownloadProgress.GatheringData, 0.06);
				//Getting statuses which we don't want to clear when local data is pruned
				var untouchableStatus = new[]
				{
					(int) JobBL.JobStatus.InProgress,
					(int) JobBL.JobStatus.Completed,
					(int) JobBL.JobStatus.Aborted
				};
				// The summary maps job id (Key) to status id (Value). It is read once, before any
				// changes, and is reused for both the untouchable list and the unassigned check.
				var jobSummary = JobBL.GetJobSummary(userId);
				var untouchableJobIds = jobSummary.Where(j => untouchableStatus.Contains(j.Value)).Select(j => j.Key).ToList();
				var untouchableTaskIds = TaskBL.TaskStatusSummary(userId).Where(j => untouchableStatus.Contains(j.Value)).Select(j => j.Key).ToList();

				//Download job data
				FireUpdate(update, DownloadProgress.DownloadingJobs, 0.08);
				JobPDA[] jobInformation = Service.GetReleasedJobs(user.Username, user.Password);
				// In-progress jobs that the server no longer returns are deleted here, even though
				// they are in the untouchable list. For example, local {5: InProgress, 6:
				// Completed} with server jobs {6} deletes job 5 only; completed and aborted jobs
				// are never checked this way.
				var unassignedJobIds = jobSummary.Where(j => j.Value == (int) JobBL.JobStatus.InProgress).Where(j => !jobInformation.Select(ji => ji.JobId).Contains(j.Key)).Select(j => j.Key).ToList();
				if (unassignedJobIds.Count > 0)
				{
					if (!JobBL.Delete(unassignedJobIds))
					{
						throw new ApplicationException("Error deleting pending jobs no longer assigned to the user.");
					}
				}

				//Preparing job data for saving
				FireUpdate(update, DownloadProgress.SavingJobs, 0.1);
				List<JobDTO> jobDetails = jobInformation.Select(TypeConverter.ExtractJobDetails).ToList();

				//Save job information
				if (!PersistJobInformation(userId, jobDetails, untouchableJobIds))
				{
					throw new ApplicationException("Error saving job information.");
				}
				// From this point a failure rolls back the Downloaded jobs that were just written.
				savePendingJobs = true;

				//Preparing outlet data for saving
				FireUpdate(update, DownloadProgress.SavingOutlets, 0.15);
				// Outlets come from the same job array as the jobs, so they are saved without
				// another service call.
				List<OutletDTO> outletDetails = jobInformation.Select(TypeConverter.ExtractOutletDetails).ToList();

				//Save outlet information
				if (!PersistOutletInformation(outletDetails))
				{
					throw new ApplicationException("Error saving outlet information.");
				}

				//Download task data
				FireUpdate(update, DownloadProgress.DownloadingTasks, 0.18);
				TaskPDA[] taskInformation = Service.GetReleasedTasks(user.Username, user.Password);

				//Preparing task data for saving
				FireUpdate(update, DownloadProgress.SavingTasks, 0.20);
				List<TaskDTO> taskDetails = taskInformation.Select(TypeConverter.ExtractTaskDetails).ToList();

				//Save task information
				if (!PersistTaskInformation(taskDetails, untouchableTaskIds))
				{
					throw new ApplicationException("Error saving task information.");
				}

				//Download additional photo task data
				FireUpdate(update, DownloadProgress.DownloadingPhotoTasks, 0.22);
				PhotoTaskPDA[] additionalPhotoTaskInformation = Service.GetReleasedPhotoTasks(user.Username, user.Password);

				//Preparing additional photo task data for saving
				FireUpdate(update, DownloadProgress.SavingPhotoTasks, 0.25);
				List<PhotoTaskDTO> additionalPhotoTaskDetails = additionalPhotoTaskInformation.Select(TypeConverter.ExtractPhotoTaskDetails).ToList();

				//Save additional photo task information
				if (!PersistPhotoTaskInformation(additionalPhotoTaskDetails, untouchableTaskIds))
				{
					throw new ApplicationException("Error saving photo task information.");
				}

				//Download task stock data
				FireUpdate(update, DownloadProgress.DownloadingTaskStock, 0.3);
				TaskStockPDA[] taskStockInformation = Service.GetReleasedTaskStock(user.Username, user.Password);

				//Preparing task stock data for saving
				FireUpdate(update, DownloadProgress.SavingTaskStock, 0.35);
				List<TaskStockDTO> taskStockDetails = taskStockInformation.Select(TypeConverter.ExtractTaskStockDetails).ToList();

				//Save task stock information
				if (!PersistTaskStockInformation(taskStockDetails, untouchableTaskIds))
				{
					throw new ApplicationException("Error saving task stock information.");
				}

				//Download project information
				FireUpdate(update, DownloadProgress.DownloadingProjects, 0.4);
				// Distinct project ids from every job the service returned, including jobs whose
				// local copies were kept untouched.
				List<int> projectIds = jobDetails.Select(j => j.ProjectId).Distinct().ToList();
				var projectInformation = Service.GetProjectInformation(user.Username, user.Password, projectIds.ToArray());

				//Save project information
				FireUpdate(update, DownloadProgress.SavingProjects, 0.45);
				// Projects must be saved before the client loop, because that loop reads its
				// client ids from ProjectBL.GetAll.
				if (!PersistProjectInformation(projectInformation.Select(TypeConverter.ExtractProjectDetails).ToList()))
				{
					throw new ApplicationException("Error saving project information.");
				}

				//Downloading task questionnaires
				FireUpdate(update, DownloadProgress.DownloadingQuestionnaireTasks, 0.5);
				TaskQuestionnairePDA[] taskQuestionnaireInformation = Service.GetTaskQuestionnaire(user.Username, user.Password);

				//Preparing task questionnaire data for saving
				FireUpdate(update, DownloadProgress.SavingQuestionnaireTasks, 0.55);
				List<TaskQuestionnaireDTO> taskQuestionnaireDetails = taskQuestionnaireInformation.Select(TypeConverter.ExtractTaskQuestionnaireDetails).ToList();

				//Save task questionnaire data
				if (!PersistTaskQuestionnaireInformation(taskQuestionnaireDetails, untouchableTaskIds))
				{
					throw new ApplicationException("Error saving task questionnaire information.");
				}

				//Downloading questionnaires
				var localQuestionnaires = QuestionnaireBL.GetAll().Select(q => new KeyValuePair<int, int>(q.Id, q.Version)).ToList();
				var requiredQuestionnaires = QuestionnaireBL.RequiredQuestionnaires();
				var requiredQuestionnairesToDownload = requiredQuestionnaires.Where(rq => !localQuestionnaires.Any(lq => lq.Key == rq.Key && lq.Value == rq.Value)).ToList();
				if (requiredQuestionnairesToDownload.Any())
				{
					foreach (var requiredQuestionnaire in requiredQuestionnairesToDownload)
					{
						// The progress value stays at 0.6 for every questionnaire, so handlers see
						// no movement within this loop.
						FireUpdate(update, DownloadProgress.DownloadingQuestionnaires, 0.6);
						QuestionnairePDA questionnaireInformation = Service.GetQuestionnaires(user.Username, user.Password, requiredQuestionnaire.Key, requiredQuestionnaire.Value);

						// A null result goes to the dedicated catch, which rolls back and returns
						// false instead of rethrowing.
						if (questionnaireInformation == null)
						{
							throw new IncompletedDownloadException {IncompletedDownloadSection = "Questionnaire"};
						}

						//Save questionnaire information
						FireUpdate(update, DownloadProgress.SavingQuestionnaires, 0.6);
						if (!PersistQuestionnaireInformation(questionnaireInformation))
						{
							throw new ApplicationException("Error saving questionnaire information.");
						}
					}
				}

				//Downloading questionnaire prepopulation information
				FireUpdate(update, DownloadProgress.DownloadingPrePopulation, 0.65);
				// Pre-population is requested for every downloaded task id. Untouchable tasks are
				// filtered out only when saving, by their questionnaire instance ids.
				var prePopulationInformation = Service.FindQuestionPrePopulation(user.Username, user.Password, taskDetails.Select(t => t.Id).ToList());

				//Preparing pre population information for saving
				FireUpdate(update, DownloadProgress.SavingPrePopulation, 0.7);
				List<QuestionPrePopulationDTO> prePopulationDetails = prePopulationInformation.Select(TypeConverter.ExtractPrePopulationDetails).ToList();

				//Save pre population information
				if (!PersistPrePopulationInformation(prePopulationDetails, untouchableTaskIds))
				{
					throw new ApplicationException("Error saving pre population information.");
				}

				//Downloading client information
				foreach (var clientId in ProjectBL.GetAll().Select(p => p.ClientId).Distinct())
				{
					FireUpdate(update, DownloadProgress.DownloadingClients, 0.75);
					ClientInformationPDA clientInfo = Service.GetClientInformation(user.Username, user.Password, clientId);

					if (clientInfo == null)
					{
						throw new IncompletedDownloadException {IncompletedDownloadSection = "Client"};
					}

					//Save clinet
					FireUpdate(update, DownloadProgress.SavingClients, 0.75);
					if (!PersistClientInformation(clientInfo))
					{
						throw new ApplicationException("Error saving client information.");
					}

					// Only for client id 392, after that client is saved, the outlets that
					// OutletBL reports as missing are fetched and inserted. The outlets saved
					// earlier from the job data are already in place when this check runs.
					if (clientId == 392)
					{
						//Downloading extra itl outlet data
						var missingOutlets = OutletBL.GetMissingItlOutlets();
						if (missingOutlets.Any())
						{
							FireUpdate(update, DownloadProgress.DownloadingAdditionalClientData, 0.75);
							var itlOutletInformation = Service.DownloadITLInformation(user.Username, user.Password, missingOutlets);

							//Preparing additional ITL information for saving
							FireUpdate(update, DownloadProgress.SavingAdditionalClientData, 0.75);
							List<ItlOutletDTO> additionalItlDetails = itlOutletInformation.Select(TypeConverter.ExtractItlOutletDetails).ToList();

							//Save additional ITL information
							if (!PersistItlOutletInformation(additionalItlDetails))
							{
								throw new ApplicationException("Error saving additional itl information.");
							}
						}
					}
				}

				//Downloading stock holding information
				FireUpdate(update, DownloadProgress.DownloadingStockHolding, 0.8);
				StockHoldingPDA[] stockHoldingInformation = Service.FindStockHolding(user.Username, user.Password);

				FireUpdate(update, DownloadProgress.SavingStockHolding, 0.85);
				// Unlike the other conversions, this one is given the user id, so every holding
				// row is tied to this user.
				List<StockHoldingDTO> stockHoldingDetails = stockHoldingInformation.Select(sh => TypeConverter.ExtractStockHoldingDetails(userId, sh)).ToList();

				//Save stock holding information
				if (!PersistStockHoldingInformation(userId, stockHoldingDetails))
				{
					throw new ApplicationException("Error saving stock holding information.");
				}

				//Downloading additional information
				FireUpdate(update, DownloadProgress.DownloadingAdditionalStock, 0.9);
				// This check runs after all clients and their stock have been saved, so only stock
				// that still lacks details is requested. An empty result skips the service call.
				var missingStockIds = StockBL.GetStockWithMissingInfo();
				if (missingStockIds.Any())
				{
					StockInformationPDA allStockInformation = Service.GetStockInformation(user.Username, user.Password, missingStockIds);

					//Preparing additional stock infromation for saving
					FireUpdate(update, DownloadProgress.SavingAdditionalStock, 0.9);

					//Save additional stock information
					if (!PersistStockInformation(allStockInformation))
					{
						throw new ApplicationException("Error saving missing stock information.");
					}
				}

				/************************
				 * SERVICE CALL SUCCESS *
				 ***********************/
				savePendingJobs = false;

				FireUpdate(update, DownloadProgress.PerformingMaintenance, 0.95);
				//Pruning local data
				if (!CleanUpDatabase(userId))
				{
					throw new ApplicationException("There was an issue when cleaning the database.");
				}

				//CLose service connection
				Service.CloseConnection();

				FireUpdate(update, DownloadProgress.Complete, 1.00);
			}
			catch (IncompletedDownloadException ex)
			{
				// Return values from the rollback Delete and CleanUpDatabase calls are ignored
				// here; the method still reports Complete and returns false.
				FireUpdate(update, DownloadProgress.Repairing, 0.00);
				Logging.SaveException(ex, ex.IncompletedDownloadSection);
				if (savePendingJobs)
				{
					var savedJobIds = JobBL.FindByUserId(userId).Where(j => j.StatusId == (int) JobBL.JobStatus.Downloaded).Select(j => j.Id).ToList();
					JobBL.Delete(savedJobIds);
					CleanUpDatabase(userId);
				}

				FireUpdate(update, DownloadProgress.Complete, 1.00);

				return false;
			}
			catch (Exception ex)
			{
				FireUpdate(update, DownloadProgress.Repairing, 0.00);
				Logging.SaveException(ex);

				//IF Saving jobs, and an error occurs, we need to delete any saved jobs and prune
				if (savePendingJobs)
				{
					var savedJobIds = JobBL.FindByUserId(userId).Where(j => j.StatusId == (int) JobBL.JobStatus.Downloaded).Select(j => j.Id).ToList();
					JobBL.Delete(savedJobIds);
					CleanUpDatabase(userId);
				}

				FireUpdate(update, DownloadProgress.Complete, 1.00);

				// A bare throw rethrows the exception to the caller with its original stack trace.
				throw;
			}

			return true;
		}

		/// <summary>
		/// A null list returns false; otherwise the result is whatever UserBL reports for replacing
		/// this user's configuration.
		/// </summary>
		private static bool PersistUserConfigInformation(int userId, List<UserPdaConfigurationDTO> userConfigurationInfo)
		{
			if (userConfigurationInfo == null)
			{
				return false;
			}

			return UserBL.RefreshUserConfiguration(userId, userConfigurationInfo);
		}

		/// <summary>
		/// First deletes every local job of the user that is not untouchable, then inserts or
		/// updates the service jobs, again skipping untouchable ids. For example, local {3
		/// Downloaded, 4 Completed}, untouchable {4} and service {3, 4, 9}: job 3 is deleted, then
		/// 3 and 9 are written, and job 4 keeps its local state.
		/// </summary>
		private static bool PersistJobInformation(int userId, IEnumerable<JobDTO> serviceJobInformation, ICollection<int> untouchableJobIds)
		{
			List<JobDTO> localJobsInformation = JobBL.FindByUserId(userId);
			List<JobDTO> jobToDeleteInformation = localJobsInformation.Where(lj => !untouchableJobIds.Contains(lj.Id)).ToList();
			if (jobToDeleteInformation.Any())
			{
				// Ids of zero or below are left out of the delete list. If every candidate id is
				// filtered out, Delete still runs, with an empty list.
				if (!JobBL.Delete(jobToDeleteInformation.Select(j => j.Id).Where(j => j > 0).ToList()))
				{
					return false;
				}
			}

			List<JobDTO> jobsToSave = serviceJobInformation.Where(sj => !untouchableJobIds.Contains(sj.Id)).ToList();
			if (!JobBL.InsertOrUpdate(jobsToSave))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Photo tasks are matched to untouchable ids by TaskId and saved through a
		/// TaskBL.InsertOrUpdate overload.
		/// </summary>
		private static bool PersistPhotoTaskInformation(IEnumerable<PhotoTaskDTO> photoTaskInformation, ICollection<int> untouchableTaskIds)
		{
			//Insert or update task information
			List<PhotoTaskDTO> tasksToSave = photoTaskInformation.Where(pt => !untouchableTaskIds.Contains(pt.TaskId)).ToList();
			if (!TaskBL.InsertOrUpdate(tasksToSave))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Saves the header, questions, drop-down types, their flattened answers, then store areas,
		/// stopping at the first failure. Parts saved before a failure stay saved.
		/// </summary>
		private static bool PersistQuestionnaireInformation(QuestionnairePDA questionnaireInformation)
		{
			if (!QuestionnaireBL.InsertOrUpdate(TypeConverter.ExtractQuestionnaireDetails(questionnaireInformation)))
			{
				return false;
			}

			List<PublishedQuestionDTO> questions = questionnaireInformation.Questions.Select(TypeConverter.ExtractQuestionDetails).ToList();
			if (!QuestionnaireBL.InsertOrUpdate(questions))
			{
				return false;
			}

			List<DropDownTypeDTO> dropDownTypes = questionnaireInformation.DropDownTypes.Select(TypeConverter.ExtractDropDownTypeDetails).ToList();
			if (!QuestionnaireBL.InsertOrUpdate(dropDownTypes))
			{
				return false;
			}

			// Answers belong to drop-down types, so they are gathered from every type with
			// SelectMany and saved after the types.
			List<DropDownAnswerDTO> dropDownAnswers = questionnaireInformation.DropDownTypes.SelectMany(dd => dd.Answers).Select(TypeConverter.ExtractDropDownAnswerDetails).ToList();
			if (!QuestionnaireBL.InsertOrUpdate(dropDownAnswers))
			{
				return false;
			}

			List<StoreAreaDTO> storeAreas = questionnaireInformation.StoreAreas.Select(TypeConverter.ExtractStoreAreaDetails).ToList();
			if (!QuestionnaireBL.InsertOrUpdate(storeAreas))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Saves the client, its abort codes, its repair types and its stock, in that order, and
		/// returns false at the first failure.
		/// </summary>
		private static bool PersistClientInformation(ClientInformationPDA clientInfo)
		{
			//Client
			if (!ClientBL.InsertOrUpdate(TypeConverter.ExtractClientDetails(clientInfo)))
			{
				return false;
			}

			//Abort codes deails
			List<AbortCodeDTO> abortCodes = clientInfo.AbortCodes.Select(TypeConverter.ExtractAbortCodeDetails).ToList();
			if (!ClientBL.InsertOrUpdate(abortCodes))
			{
				return false;
			}

			//Repair type details
			List<RepairTypeDTO> repairTypes = clientInfo.RepairTypes.Select(TypeConverter.ExtractRepairTypeDetails).ToList();
			if (!ClientBL.InsertOrUpdate(repairTypes))
			{
				return false;
			}

			//Stock information
			if (!PersistStockInformation(clientInfo.StockInformation))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// The argument itself is dereferenced, so it must not be null. Each of its three
		/// collections may be null and is then skipped, so a partial payload saves only the parts
		/// that are present.
		/// </summary>
		private static bool PersistStockInformation(StockInformationPDA stockInformation)
		{
			//General Stock information
			if (stockInformation.Stock != null)
			{
				List<StockDTO> generalStock = stockInformation.Stock.Select(TypeConverter.ExtractStockDetails).ToList();
				if (!StockBL.InsertOrUpdate(generalStock))
				{
					return false;
				}
			}

			//General stock category information
			if (stockInformation.Category != null)
			{
				List<StockCategoryDTO> generalStockCategory = stockInformation.Category.Select(TypeConverter.ExtractStockCategoryDetails).ToList();
				if (!StockBL.InsertOrUpdate(generalStockCategory))
				{
					return false;
				}
			}

			//General stock kit information
			if (stockInformation.KitDefinition != null)
			{
				List<StockKitDTO> generalStockKitDefinition = stockInformation.KitDefinition.Select(TypeConverter.ExtractStockKitDetails).ToList();
				if (!StockBL.InsertOrUpdate(generalStockKitDefinition))
				{
					return false;
				}
			}

			return true;
		}

		private static bool PersistItlOutletInformation(List<ItlOutletDTO> outletInformation)
		{
			return OutletBL.Insert(outletInformation);
		}

		/// <summary>
		/// The user's holdings are deleted first, so the new list replaces the old one rather than
		/// merging with it. The &amp;&amp; stops the insert if the delete fails.
		/// </summary>
		private static bool PersistStockHoldingInformation(int userId, List<StockHoldingDTO> stockInformation)
		{
			//Stock holding information
			return StockBL.DeleteStockHolding(userId) && StockBL.InsertOrUpdate(stockInformation);
		}

		private static bool PersistProjectInformation(List<ProjectDTO> projectInformation)
		{
			//Project Information
			return ProjectBL.InsertOrUpdate(projectInformation);
		}

		private static bool PersistOutletInformation(List<OutletDTO> outletInformation)
		{
			return OutletBL.Insert(outletInformation);
		}

		private static bool PersistTaskInformation(IEnumerable<TaskDTO> taskInformation, ICollection<int> untouchableTaskIds)
		{
			//Insert or update task information
			List<TaskDTO> tasksToSave = taskInformation.Where(st => !untouchableTaskIds.Contains(st.Id)).ToList();
			if (!TaskBL.InsertOrUpdate(tasksToSave))
			{
				return false;
			}

			return true;
		}

		private static bool PersistTaskQuestionnaireInformation(IEnumerable<TaskQuestionnaireDTO> taskInformation, ICollection<int> untouchableTaskIds)
		{
			//Insert or update task information
			List<TaskQuestionnaireDTO> tasksToSave = taskInformation.Where(st => !untouchableTaskIds.Contains(st.TaskId)).ToList();
			if (!TaskBL.InsertOrUpdate(tasksToSave))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Untouchable task ids are first mapped to questionnaire instance ids, because
		/// pre-population rows are keyed by instance. The lookup is skipped when there are no
		/// untouchable tasks.
		/// </summary>
		private static bool PersistPrePopulationInformation(IEnumerable<QuestionPrePopulationDTO> prePopulationInformation, List<int> untouchableTaskIds)
		{
			List<int> untouchableInstanceIds = untouchableTaskIds.Any() ? QuestionnaireBL.FindInstanceByTaskId(untouchableTaskIds).Select(qi => qi.InstanceId).ToList() : new List<int>();

			//Pre population data loop
			List<QuestionPrePopulationDTO> itemsToSave = prePopulationInformation.Where(ppi => !untouchableInstanceIds.Contains(ppi.QuestionnaireInstanceId)).ToList();
			if (!QuestionnaireBL.InsertOrUpdate(itemsToSave))
			{
				return false;
			}


			return true;
		}

		private static bool PersistTaskStockInformation(IEnumerable<TaskStockDTO> taskStockInformation, ICollection<int> untouchableTaskIds)
		{
			//Insert or update task stock information
			List<TaskStockDTO> tasksStockToSave = taskStockInformation.Where(st => !untouchableTaskIds.Contains(st.TaskId)).ToList();
			if (!TaskBL.InsertOrUpdate(tasksStockToSave))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Any short-circuits, so jobs after the first failure are not attempted, while jobs
		/// uploaded earlier keep their Uploaded status. UploadJob throws instead of returning
		/// false, and every exception here, including a null user, is logged and turned into false.
		/// </summary>
		public static bool UploadJobs(EventHandler<ActionProgressEventArgs> update, int userId)
		{
			try
			{
				FireUpdate(update, UploadProgress.UploadingJobs, 0.01, string.Empty);
				UserDTO user = UserBL.FindById(userId);

				List<JobDTO> completedJobs = JobBL.GetCompletedJobs(userId);

				if (completedJobs.Any(completedJob => !UploadJob(update, completedJob, user.Username, user.Password)))
				{
					throw new ApplicationException("Error uploading job.");
				}

				FireUpdate(update, UploadProgress.Complete, 1.00, string.Empty);
				return true;
			}
			catch (Exception ex)
			{
				Logging.SaveException(ex);

				return false;
			}
		}

		/// <summary>
		/// Task ids are synced first, so the files and the job payload go up with server task ids.
		/// The job is marked Uploaded only after the service accepts it, so a failed job is picked
		/// up again by GetCompletedJobs on the next run.
		/// </summary>
		private static bool UploadJob(EventHandler<ActionProgressEventArgs> update, JobDTO completedJob, string username, string hashedPassword)
		{
			FireUpdate(update, UploadProgress.UploadingJob, 0.01, completedJob.Id.ToString());

			//Trade any local task ids for global task ids
			if (!SyncTaskIds(username, hashedPassword, completedJob.Id))
			{
				throw new ApplicationException("Error syncing task list.");
			}

			//Attempt to get any file content upto the server
			if (!UploadTaskFiles(update, completedJob.Id, username, hashedPassword))
			{
				throw new ApplicationException("Unable to upload the task files.");
			}

			List<TaskDTO> tasks = TaskBL.FindByJobId(completedJob.Id);
			List<TaskStockDTO> taskStocks = TaskBL.FindTaskStockByJobId(completedJob.Id);
			List<AnswerDTO> answers = QuestionnaireBL.FindAnswerByJob(completedJob.Id);

			JobUploadPDA uploadableJob = TypeConverter.JobToJobUpload(completedJob, tasks, taskStocks, answers);
			if (!Service.UploadJobFile(username, hashedPassword, uploadableJob))
			{
				throw new ApplicationException("Job could not be uploaded");
			}

			completedJob.StatusId = (int) JobBL.JobStatus.Uploaded;
			if (!JobBL.InsertOrUpdate(completedJob))
			{
				throw new ApplicationException("Job could not be updated after upload");
			}

			return true;
		}

		/// <summary>
		/// Local-only tasks have negative ids. Each one is given a server id, and the local row is
		/// re-keyed through UpdateTaskIdByDuplication.
		/// </summary>
		private static bool SyncTaskIds(string username, string hashedPassword, int jobId)
		{
			//Sync Tasks
			List<TaskDTO> localTaskList = TaskBL.FindByJobId(jobId);

			//All tasks that have a local Id value, need to be uploaded to the service then assigned a server Id value
			List<TaskDTO> tasksToAssign = localTaskList.Where(t => t.Id < 0).ToList();
			if (!tasksToAssign.Any())
			{
				return true;
			}

			foreach (TaskDTO task in tasksToAssign)
			{
				int localTaskId = task.Id;
				int serverTaskId = Service.GenerateSystemTaskId(username, hashedPassword, jobId, task.TypeId);
				// A server id of 0 is treated as failure. Tasks re-keyed earlier in this loop stay
				// re-keyed, so a retry only handles the remaining negative ids.
				if (serverTaskId == 0)
				{
					return false;
				}
				if (!TaskBL.UpdateTaskIdByDuplication(localTaskId, serverTaskId))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// The counter is post-incremented, so with 4 files the job progress reads 0, 0.25, 0.5 and
		/// 0.75, while the file index passed on is 1 to 4. An empty list sends no updates and
		/// returns true.
		/// </summary>
		private static bool UploadTaskFiles(EventHandler<ActionProgressEventArgs> update, int jobId, string username, string hashedPassword)
		{
			List<int> files = TaskBL.FindTaskFileIdsByJobId(jobId);

			int counter = 0;
			foreach (int fileId in files)
			{
				var progress = counter++ / (files.Count * 1.0f);
				FireUpdate(update, UploadProgress.UploadingJob, progress, jobId.ToString());

				TaskFileDTO taskFile = TaskBL.FindTaskFileById(fileId);
				// Files already flagged as uploaded are skipped but still counted. A retry after a
				// partial failure therefore resends only the files that were not finished.
				if (!taskFile.Uploaded)
				{
					if (!UploadTaskFile(update, username, hashedPassword, taskFile, counter, files.Count))
					{
						throw new ApplicationException("Unable to upload file.");
					}

					taskFile.Uploaded = true;
					if (!TaskBL.InsertOrUpdate(taskFile))
					{
						throw new ApplicationException("Unable to save task file after upload.");
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Sends the file in 64 KiB chunks, each with its byte offset and a flag marking the final
		/// chunk. The target name comes from the server first, and an empty name aborts the upload.
		/// Network errors return false without logging; other errors are logged and return false.
		/// </summary>
		private static bool UploadTaskFile(EventHandler<ActionProgressEventArgs> update, string username, string hashedPassword, TaskFileDTO taskFile, int currentFileIndex, int totalFileCount)
		{
			try
			{
				FireUpdate(update, UploadProgress.UploadingFile, 0.00, string.Format("{0}/{1}", currentFileIndex, totalFileCount));
				var index = 0;
				var bufferSize = 1024 * 64;
				var buffer = new byte[bufferSize];

				bool lessThanMax = false;
				string uploadFormat = Service.DownloadNextTaskFileName(username, hashedPassword, taskFile.TaskId, taskFile.TaskFileTypeId);

				if (string.IsNullOrEmpty(uploadFormat))
				{
					return false;
				}

				//If the file we are uploading is longer than the allowable buffer then we need to split it up
				//into chunks that are smaller or equal to the the buffer allocation.
				using (var fileContentStream = new MemoryStream(taskFile.File))
				{
					// A zero-length file never enters the loop, so no chunk is sent and the method
					// returns true.
					int length = taskFile.File.Length;
					fileContentStream.Position = index;

					//While we haven't reached the end of the file
					while (index != length)
					{
						// For a 150,000-byte file, chunks of 65,536 bytes go at offsets 0 and
						// 65,536. The last read returns 18,928 bytes, so the buffer is cut to that
						// size and the chunk is flagged as final.
						int contentSize = fileContentStream.Read(buffer, 0, bufferSize);
						//Handle the last file chunk. We need to resize the buffer if the file is
						//not a clean multiple of the bufferSize
						if (contentSize != buffer.Length)
						{
							bufferSize = contentSize;
							var resize = new byte[contentSize];
							Array.Copy(buffer, resize, contentSize);
							buffer = resize;
							lessThanMax = true;
						}
						// This covers files that are an exact multiple of the buffer size. For
						// 131,072 bytes the second chunk is full-sized, so the resize branch never
						// runs, but index plus size equals the length and the chunk is still
						// flagged as final.
						lessThanMax = lessThanMax || index + contentSize == length;

						if (!Service.UploadTaskFile(username, hashedPassword, taskFile.TaskId, taskFile.TaskFileTypeId, buffer, taskFile.EngineerComments, index, uploadFormat, lessThanMax))
						{
							return false;
						}

						index += contentSize;
						FireUpdate(update, UploadProgress.UploadingFile, index * 1.0f / (length * 1.0f), string.Format("{0}/{1}", currentFileIndex, totalFileCount));
					}
				}

				return true;
			}
			catch (WebException)
			{
				return false;
			}
			catch (Exception ex)
			{
				Logging.SaveException(ex);
				return false;
			}
		}

		/// <summary>
		/// Prunes stale local data: jobs first, then unused outlets, questionnaires, projects and
		/// clients, then old notifications, and finally a Vacuum. Any exception is logged and
		/// turned into false.
		/// </summary>
		private static bool CleanUpDatabase(int userId)
		{
			try
			{
				List<JobDTO> jobsToDelete = JobBL.FindByExclusiveUserId(userId);
				if (jobsToDelete.Any())
				{
					int[] canDeleteStatuses = new[]
					{
						(int) JobBL.JobStatus.Downloaded,
						(int) JobBL.JobStatus.Uploaded
					};
					// Downloaded and Uploaded jobs can be deleted without asking the server.
					var deletableJobs = jobsToDelete.Where(j => canDeleteStatuses.Contains(j.StatusId)).ToList();

					//Only pull information if certain jobs cannot be deleted
					List<JobDTO> jobsNotToDelete = jobsToDelete.Where(j => !canDeleteStatuses.Contains(j.StatusId)).ToList();
					if (jobsNotToDelete.Any())
					{
						//Pull information about the non touchable jobs
						UserDTO user = UserBL.FindById(userId);
						// Jobs in other statuses are looked up on the server, and any whose server
						// status is not Downloaded are added to the delete list. If the lookup
						// returns null, those jobs are kept.
						var jobInfo = Service.DownloadJobs(user.Username, user.Password, jobsNotToDelete.Select(j => j.Id).ToArray());
						if (jobInfo != null)
						{
							var idsToDelete = jobInfo.Where(j => j.JobStatusId != (int) JobBL.JobStatus.Downloaded).Select(j => j.JobId);
							deletableJobs.AddRange(jobsToDelete.Where(j => idsToDelete.Contains(j.Id)));
						}
					}

					if (deletableJobs.Any())
					{
						if (!JobBL.Delete(deletableJobs.Select(j => j.Id).ToList()))
						{
							throw new ApplicationException("Unable to delete jobs.");
						}
					}
				}

				if (!OutletBL.DeleteUnusedOutlets())
				{
					throw new ApplicationException("Unable to delete unused outlets.");
				}

				if (!QuestionnaireBL.DeleteUnusedQuestionnaires())
				{
					throw new ApplicationException("Unable to delete unused questionnaires.");
				}


				if (!ProjectDAL.DeleteUnusedProjects())
				{
					throw new ApplicationException("Unable to delete unused projects.");
				}

				//Delete unused clients accordingly
				var unusedClients = ClientBL.GetUnusedClients();
				// The Where runs lazily, so each client is deleted as the loop enumerates it. The
				// first failed delete throws with that client's name, and later clients are not
				// attempted.
				foreach (ClientDTO clientDto in unusedClients.Where(client => !ClientBL.DeleteClientById(client.Id)))
				{
					throw new ApplicationException(string.Format("Unable to delete client: {0}.", clientDto.Name));
				}

				//Remove historic user notifications
				if (!UserBL.DeleteHistoricUserNotifications())
				{
					// This failure returns false without logging and skips the Vacuum.
					return false;
				}

				// vacuuming should occur after delete operations for better performance
				BaseDAL.Vacuum();

				return true;
			}
			catch (Exception ex)
			{
				Logging.SaveException(ex);
				return false;
			}
		}

		/// <summary>
		/// The server date is compared with the device clock of the same kind: local time when the
		/// server date is Local, UTC otherwise, including Unspecified. A drift under 10 minutes
		/// either way passes; for example, a server time of 12:00 and a device time of 12:09 gives
		/// Success, while 12:10 gives IncorrectTime.
		/// </summary>
		public static SyncServerTimeResult SyncServerTime(int userId)
		{
			try
			{
				SystemTimePDA time = Service.DownloadServerTime(userId);


				DateTime localDate = time.Date.Kind == DateTimeKind.Local ? DateTime.Now : DateTime.UtcNow;

				TimeSpan span = localDate - time.Date;
				return Math.Abs(span.TotalMinutes) < 10d ? SyncServerTimeResult.Success : SyncServerTimeResult.IncorrectTime;
			}
			catch (WebException)
			{
				return SyncServerTimeResult.ConnectionIssue;
			}
			catch (Exception ex)
			{
				Logging.SaveException(ex);
				return SyncServerTimeResult.Error;
			}
		}

		/// <summary>
		/// Unsynced timings are uploaded before the user's local timing rows are deleted, so a
		/// failed upload returns before anything is removed. The history then replaces the local
		/// rows, fetched with 7 as the third argument.
		/// </summary>
		public static bool SyncTimingInformation(int userId)
		{
			try
			{
				UserDTO user = UserBL.FindById(userId);
				if (user == null)
				{
					return false;
				}

				//Upload timing information
				List<TimingDTO> nonSynced = UserBL.FindNonSyncedTimings(userId);
				if (nonSynced.Any())
				{
					if (!Service.UploadTimings(user.Username, user.Password, nonSynced.Select(TypeConverter.DtoToPda).ToList()))
					{
						return false;
					}
				}

				//Download timing history
				TimingEntryPda[] times = Service.TimingHistory(user.Username, user.Password, 7);
				if (times == null)
				{
					return false;
				}

				//Delete all local history
				if (!TimingDAL.DeleteByUserId(userId))
				{
					return false;
				}

				//Saving new history
				if (!TimingDAL.InsertOrUpdate(times.Select(TypeConverter.ExtractTimingDetails).ToList()))
				{
					return false;
				}

				return true;
			}
			catch (WebException)
			{
				return false;
			}
			catch (Exception ex)
			{
				Logging.SaveException(ex);

				return false;
			}
		}

		/// <summary>
		/// A missing user makes the dereference throw, and the exception is logged and returned as
		/// false.
		/// </summary>
		public static bool UploadDeviceInformation(int userId, PhoneInformation info)
		{
			try
			{
				UserDTO user = UserBL.FindById(userId);
				DeviceInfoPDA device = TypeConverter.DeviceInfoConvert(info);

				return Service.UploadDeviceInfo(user.Username, user.Password, device);
			}
			catch (WebException)
			{
				return false;
			}
			catch (Exception ex)
			{
				Logging.SaveException(ex);

				return false;
			}
		}

		/// <summary>
		/// Any difference in major, minor or build in either direction counts as an update, so a
		/// server version older than the device's also returns true. Revision is not compared.
		/// downloadUrl stays empty unless the method returns true.
		/// </summary>
		public static bool UpdateRequired(int userId, out string downloadUrl)
		{
			downloadUrl = string.Empty;

			try
			{
				var user = UserBL.FindById(userId);
				var current = Service.DownloadLatestVersionInfo(user.Username, user.Password, GeneralBL.ApplicationId);
				if (current == null)
				{
					return false;
				}

				var data = TypeConverter.ExtractCurrentVersionDetails(current);
				var local = Platform.VersionInformation();

				int major = local.Major;
				int minor = local.Minor;
				int build = local.Build;

				if (data.Major != major || data.Minor != minor || data.Build != build)
				{
					downloadUrl = data.Url;
					return true;
				}

				return false;
			}
			catch (Exception ex)
			{
				Logging.SaveException(ex);
				return false;
			}
		}

		/// <summary>
		/// Update is allowed only when no local job has left Downloaded status and the user has no
		/// unsynced timings.
		/// </summary>
		public static CanUpdateSoftwareResult CanUpdateSoftware(int userId)
		{
			try
			{
				// The parameterless summary is used here rather than the per-user call in
				// DownloadData. For example, {1: Downloaded, 2: Uploaded} returns JobsStarted,
				// because Uploaded is not Downloaded.
				Dictionary<int, int> jobsStatuses = JobBL.GetJobSummary();
				if (jobsStatuses.Any() && jobsStatuses.Any(js => js.Value != (int) JobBL.JobStatus.Downloaded))
				{
					return CanUpdateSoftwareResult.JobsStarted;
				}

				List<TimingDTO> nonSyncedTimings = UserBL.FindNonSyncedTimings(userId);
				if (nonSyncedTimings.Any())
				{
					return CanUpdateSoftwareResult.TimingsNotSynced;
				}

				return CanUpdateSoftwareResult.Yes;
			}
			catch (Exception ex)
			{
				Logging.SaveException(ex);
				return CanUpdateSoftwareResult.UnexpectedIssue;
			}
		}
	}
}
