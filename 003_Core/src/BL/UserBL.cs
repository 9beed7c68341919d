using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using RalviNia.Pda.Sidekick.Core.BL.Enums;
using RalviNia.Pda.Sidekick.Core.BL.Results;
using RalviNia.Pda.Sidekick.Core.DAL;
using RalviNia.Pda.Sidekick.Core.Service;

namespace RalviNia.Pda.Sidekick.Core.BL
{
    /// <summary>
    /// Static user business layer. Most members pass straight to the DAL; authentication, clocking
    /// state, location upload and configuration lookup carry their own rules.
    /// </summary>
    public static class UserBL
    {
        /// <summary>
        ///     Configuration menu which on the main dashboard
        ///     Options include Alert frequency or show/hide menus
        /// </summary>
        public enum UserPdaConfigurationCategories
        {
            Alert = 1,
            Menu = 2
        }

        /// <summary>
        ///     Configurable options for frequency of task or
        ///     an options to hide or show menus.
        /// </summary>
        public enum UserPdaConfigurationTypes
        {
            /// <summary>
            ///     How often the PDA should upload exceptions like WebExceptions caught in the app.
            ///     This category is an Alert Frequency Config
            /// </summary>
            UploadExceptionsFrequency = 1,

            /// <summary>
            ///     How often the PDA should check for new server time.
            ///     This category is an Alert Frequency Config
            /// </summary>
            SyncServerTimeFrequency = 2,

            /// <summary>
            ///     How often the PDA should check for available negative stock.
            ///     This category is an Alert Frequency Config
            /// </summary>
            NegativeStockCountFrequency = 3,

            /// <summary>
            ///     How often the PDA should check for new incoming deliveries.
            ///     This category is an Alert Frequency Config
            /// </summary>
            PendingDeliveriesFrequency = 4,

            /// <summary>
            ///     How often the PDA should check for new released jobs.
            ///     This category is an Alert Frequency Config
            /// </summary>
            ReleasedJobCountFrequency = 5,

            /// <summary>
            ///     How often the PDA should check for jobs (history) which needs uploading.
            ///     This category is an Alert Frequency Config
            /// </summary>
            UploadJobsFrequency = 6,

            /// <summary>
            ///     How often the PDA should alert you that you need to clock in.
            ///     This category is an Alert Frequency Config
            /// </summary>
            ClockInRequiredFrequency = 7,

            /// <summary>
            ///     How often the PDA should check for a new geo location.
            ///     This category is an Alert Frequency Config
            /// </summary>
            GeolocationFrequency = 8,

            /// <summary>
            ///     How often the PDA should upload geo location and other device information if a new check in was found.
            ///     This category is an Alert Frequency Config
            /// </summary>
            UploadDeviceInformationFrequency = 9,

            /// <summary>
            ///     How often the PDA should check if a new version is available.
            ///     This category is an Alert Frequency Config
            /// </summary>
            NewVersionRequiredFrequency = 10,

            /// <summary>
            ///     How often the PDA should alert you to clear your job filters.
            ///     The PDA should always clear these when it starts.
            ///     This category is an Alert Frequency Config
            /// </summary>
            ClearJobFiltersFrequency = 11,

            /// <summary>
            ///     How often the PDA will restart itself.
            ///     A restart can be forced through the front end or this frequency
            ///     config will make it happen automatically.
            ///     This category is an Alert Frequency Config
            /// </summary>
            RestartSidekickFrequency = 12,

            /// <summary>
            ///     This category is a Menu Show/Hide Config
            /// </summary>
            TimeManagementMenu = 13,

            /// <summary>
            ///     This category is a Menu Show/Hide Config
            /// </summary>
            StockManagementMenu = 14,

            /// <summary>
            ///     This category is a Menu Show/Hide Config
            /// </summary>
            ProfileManagementMenu = 15,

            /// <summary>
            ///     Whether optional task stock (none requested) is set to zero when the task stock is displayed.
            /// </summary>
            ZeroOptionalStockOnDisplay = 16,
        }

        public static UserDTO FindById(int id)
        {
            return UserDAL.FindById(id);
        }

        public static UserDTO FindByUsername(string username)
        {
            return UserDAL.FindByUsername(username);
        }

        public static List<UserDTO> GetAll()
        {
            return UserDAL.GetAll();
        }

        /// <summary>
        ///     Collects a user for the given username. If the user does not exist locally we try to get the subset of user detail
        ///     fields from the service, if that also
        ///     fails the method returns a result without a user.
        /// </summary>
        public static UserAuthenticationResult Authenticate(string username, string plainPassword)
        {
            try
            {
                // Both inputs are checked before hashing, so an empty password is never hashed or
                // sent to the service.
                if (string.IsNullOrEmpty(username))
                    return new UserAuthenticationResult
                    {
                        User = null,
                        FurtherInformation = "Please supply a username.",
                        Result = UserAuthenticationResults.MissingUsername
                    };

                if (string.IsNullOrEmpty(plainPassword))
                    return new UserAuthenticationResult
                    {
                        User = null,
                        FurtherInformation = "Please supply a password.",
                        Result = UserAuthenticationResults.MissingPassword
                    };

                var hashedPassword = Sidekick.Common.Security.Hash(plainPassword);

                // The local store is tried first so that a user who has logged on before can log
                // on offline.
                var localUser = FindByUsername(username);
                if (localUser != null)
                {
                    // An exact match or one that differs only in letter case is accepted. A local
                    // user whose hash does not match does not fail here; the code falls through
                    // and asks the service, so a password changed on the server can still be
                    // accepted.
                    if (localUser.Password == hashedPassword || localUser.Password.ToLower() == hashedPassword.ToLower())
                    {
                        localUser.LastLogin = DateTime.Now;

                        // On a failed save the user is still returned, but with UnknownIssue.
                        // Callers must check Result and not just whether User is null.
                        var successfulLocalSave = UserDAL.InsertOrUpdate(localUser);
                        if (!successfulLocalSave)
                            return new UserAuthenticationResult
                            {
                                User = localUser,
                                FurtherInformation = string.Empty,
                                Result = UserAuthenticationResults.UnknownIssue
                            };

                        return new UserAuthenticationResult
                        {
                            User = localUser,
                            FurtherInformation = string.Empty,
                            Result = UserAuthenticationResults.Success
                        };
                    }
                }

                // Only the hash is sent to the service, never the plain password. A null reply
                // means the details were rejected.
                var serviceUser = DAL.Service.Authenticate(username, hashedPassword);
                if (serviceUser == null)
                    return new UserAuthenticationResult
                    {
                        User = null,
                        FurtherInformation = "The username and password did not match.",
                        Result = UserAuthenticationResults.InvalidDetails
                    };

                // The service user is converted and stored locally. Its saved password lets the
                // next logon succeed without a connection.
                var clntUser = TypeConverter.ExtractUserDetails(serviceUser);
                clntUser.LastLogin = DateTime.Now;

                var successfulSave = UserDAL.InsertOrUpdate(clntUser);
                if (!successfulSave)
                    return new UserAuthenticationResult
                    {
                        User = clntUser,
                        FurtherInformation = string.Empty,
                        Result = UserAuthenticationResults.UnknownIssue
                    };

                return new UserAuthenticationResult
                {
                    User = clntUser,
                    FurtherInformation = string.Empty,
                    Result = UserAuthenticationResults.Success
                };
            }
            catch (System.Net.WebException)
            {
                // A WebException is treated as having no connection and is not logged. Every other
                // exception is logged and reported as UnknownIssue.
                return new UserAuthenticationResult
                {
                    User = null,
                    FurtherInformation =
                        "Unable to connect to the service for authentication. An active connection is required for the first logon.",
                    Result = UserAuthenticationResults.NoConnectionAvailable
                };
            }

            catch (Exception exception)
            {
                Logging.SaveException(exception);
                return new UserAuthenticationResult
                {
                    User = null,
                    FurtherInformation = "There was an unknown error, please try again.",
                    Result = UserAuthenticationResults.UnknownIssue
                };
            }
        }

        public static List<TimingDTO> FindTimingsByUser(int userId)
        {
            return TimingDAL.FindByUserId(userId);
        }

        public static List<TimingDTO> FindNonSyncedTimings(int userId)
        {
            // All timings for the user are loaded and then filtered in memory.
            return TimingDAL.FindByUserId(userId).Where(t => !t.Uploaded).ToList();
        }

        public static bool InsertTiming(int userId, ClockingType type, DateTime clockTime, DateTime moment,
            string nonOpReason)
        {
            // Clock in and clock out never keep a reason. Only other clocking types store
            // nonOpReason as the Description.
            if (new[] {ClockingType.ClockIn, ClockingType.ClockOut}.Contains(type) && !string.IsNullOrEmpty(nonOpReason))
                nonOpReason = string.Empty;

            // A timing is a single point: StartTime and EndTime are both clockTime. Moment is
            // stored separately.
            var timing = new TimingDTO
            {
                EndTime = clockTime,
                Moment = moment,
                StartTime = clockTime,
                TypeId = (int) type,
                Uploaded = false,
                UserId = userId,
                Description = nonOpReason
            };

            return TimingDAL.InsertOrUpdate(timing);
        }

        public static bool HasClockedIn(int userId)
        {
            // State is taken from the timing with the latest StartTime. With no timings, this
            // method and HasClockedOut both return false.
            var timings = FindTimingsByUser(userId).OrderBy(t => t.StartTime);
            return timings.Any() && timings.Last().TypeId != (int) ClockingType.ClockOut;
        }

        public static bool HasClockedOut(int userId)
        {
            var timings = FindTimingsByUser(userId).OrderBy(t => t.StartTime);
            return timings.Any() && timings.Last().TypeId == (int) ClockingType.ClockOut;
        }

        public static int GetUnreadNotificationCountByUserId(int userId)
        {
            return UserNotificationDAL.GetUnreadCountByUserId(userId);
        }

        public static List<UserNotificationDTO> FindNoficationsByUserId(int userId)
        {
            return UserNotificationDAL.FindByUserId(userId);
        }

        public static List<UserNotificationDTO> FindUnreadNoficationsByUserId(int userId)
        {
            try
            {
                return UserNotificationDAL.FindUnreadByUserId(userId) ?? new List<UserNotificationDTO>();
            }
            catch (Exception exception)
            {
                Logging.SaveException(exception);
                return new List<UserNotificationDTO>();
            }
        }

        public static UserNotificationDTO FindNotificationById(int id)
        {
            return UserNotificationDAL.FindById(id);
        }

        public static bool Insert(List<UserNotificationDTO> notifications)
        {
            return UserNotificationDAL.Insert(notifications);
        }

        public static bool Update(UserNotificationDTO notification)
        {
            return UserNotificationDAL.Update(notification);
        }

        /// <summary>
        ///     Saves the location for the given user id and uploads the user's location history.
        ///     The local history is deleted once the upload succeeds.
        /// </summary>
        /// <returns>
        ///     True:  User location saved locally;
        ///     False: otherwise
        /// </returns>
        public static bool SaveUserLocation(int userId, GeoLocationResult location,
            GeoLocationResult.LocationTypes locationType)
        {
            // With no location nothing is saved and false is returned.
            if (location == null) return false;

            var ul = new UserLocationDTO
            {
                Latitude = location.Latitude,
                Longitude = location.Longitude,
                UserId = userId,
                Moment = DateTime.Now,
                Accuracy = (int) location.Accuracy,
                LocationTypeId = (int) locationType
            };

            if (!UserLocationDAL.InsertOrUpdate(ul)) return false;

            // History is read after the insert, so the upload includes the location just saved.
            var locationHistories = UserLocationDAL.FindByUserId(userId);

            var user = FindById(userId);
            // The location is already stored, so a missing user still counts as success; only the
            // upload is skipped.
            if (user == null) return true;

            try
            {
                // The stored password value is sent as the credential.
                var successfulUpload = DAL.Service.UploadLocationHistory(user.Username, user.Password,
                    locationHistories.Select(TypeConverter.DtoToPda).ToList());
                // History is cleared only when the service reports success. A false result or a
                // WebException keeps it for the next call.
                if (successfulUpload) UserLocationDAL.Delete(userId);
            }
            catch (WebException)
            {
                // Offline: the history stays saved for the next upload
            }

            return true;
        }

        public static int GetUserConfigurationValue(UserPdaConfigurationTypes type, int userId, int defaultValue = 0)
        {
            // Type values are lookup keys stored with each configuration row, so existing enum
            // numbers must not change.
            return GetUserConfigurationValue((int) type, userId, defaultValue);
        }

        public static int GetUserConfigurationValue(int typeId, int userId, int defaultValue)
        {
            var value = UserPdaConfigurationDAL.FindById(typeId, userId);
            // No row, or more than one row for the same type and user, gives defaultValue rather
            // than picking a row.
            if (value == null || !value.Any())
                return defaultValue;

            if (value.Count() != 1)
                return defaultValue;

            // Convert.ToInt32 throws if the stored value cannot be read as an integer.
            return Convert.ToInt32(value[0].Value);
        }

        public static bool RefreshUserConfiguration(int userId, List<UserPdaConfigurationDTO> configs)
        {
            // The delete and the insert are separate steps. If the insert fails, the user has no
            // rows left and every lookup returns its default.
            var successfulDelete = UserPdaConfigurationDAL.DeleteByUserId(userId);
            if (!successfulDelete) return false;

            return UserPdaConfigurationDAL.Insert(configs);
        }

        /// <summary>
        ///     Remove user notifications which were created older than 7 days
        /// </summary>
        public static bool DeleteHistoricUserNotifications()
        {
            // The cutoff counts from midnight today, not from now. Run at 15:00 on the 10th, it
            // falls at 00:00 on the 3rd.
            return UserNotificationDAL.DeleteHistoric(DateTime.Today.AddDays(-7));
        }
    }
}
