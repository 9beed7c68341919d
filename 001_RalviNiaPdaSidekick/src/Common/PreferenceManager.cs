/*
 * Stores app settings and the logged-in user in the private shared preferences file named
 * Sidekick. Each save opens an editor, writes and commits, and returns true unless an exception is
 * logged. SaveLoggedInUserDetails also caches the user id, name and hashed password in static
 * properties, and ClearLoggedInUserData resets them. The getters use the cache while its user id
 * is non-zero and read the file otherwise, as after a process restart.
 */
using System;
using Android.Content;

namespace RalviNia.Pda.Sidekick.Common
{
    public static class PreferenceManager
    {
        /// <summary>
        /// Zero means the cache is empty. All three logged-in user getters test this field rather
        /// than their own value.
        /// </summary>
        private static int UserId { get; set; }
        private static string Username { get; set; }
        private static string HashedPassword { get; set; }

        public static int GetLastRunVersionNumber(Context context)
        {
            var settings = context.GetSharedPreferences("Sidekick", FileCreationMode.Private);
            // Returns 0 when nothing has been saved yet.
            return settings.GetInt("LastRunVersionNumber", 0);

        }

        public static bool SaveLastRunVersionNumber(Context context, int value)
        {
            try
            {
                var settings = context.GetSharedPreferences("Sidekick", FileCreationMode.Private);
                var editor = settings.Edit();
                editor.PutInt("LastRunVersionNumber", value);
                editor.Commit();
                return true;
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex);
                return false;
            }
        }

        public static bool SaveSignatureOrientation(Context context, int orientation)
        {
            try
            {
                var settings = context.GetSharedPreferences("Sidekick", FileCreationMode.Private);
                var editor = settings.Edit();
                editor.PutInt("SignatureOrientation", orientation);
                editor.Commit();
                return true;
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex);
                return false;
            }
        }

        /// <summary>
        /// The file is committed before the cache is updated, so an exception during the write
        /// leaves the cache on its earlier values.
        /// </summary>
        public static bool SaveLoggedInUserDetails(Context context, int userId, string userName, string hashedPassword)
        {
            try
            {
                var settings = context.GetSharedPreferences("Sidekick", FileCreationMode.Private);
                var editor = settings.Edit();
                editor.PutInt("UserId", userId);
                editor.PutString("Username", userName);
                editor.PutString("HashedPassword", hashedPassword);
                editor.Commit();

                UserId = userId;
                Username = userName;
                HashedPassword = hashedPassword;

                return true;
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex);
                return false;
            }
        }

        public static int GetLoggedInUserId(Context context)
        {
            if (UserId != 0) return UserId;
            var settings = context.GetSharedPreferences("Sidekick", FileCreationMode.Private);
            return settings.GetInt("UserId", 0);
        }

        public static string GetLoggedInUsername(Context context)
        {
            // A cache hit is decided by UserId, so a non-zero id returns the cached name even if
            // that name is empty.
            if (UserId != 0) return Username;
            var settings = context.GetSharedPreferences("Sidekick", FileCreationMode.Private);
            return settings.GetString("Username", string.Empty);
        }

        public static string GetLoggedInUserHashedPassword(Context context)
        {
            if (UserId != 0) return HashedPassword;
            var settings = context.GetSharedPreferences("Sidekick", FileCreationMode.Private);
            return settings.GetString("HashedPassword", string.Empty);
        }

        public static int GetSignatureOrientation(Context context)
        {
            var settings = context.GetSharedPreferences("Sidekick", FileCreationMode.Private);
            // Defaults to 0 when never saved.
            return settings.GetInt("SignatureOrientation", 0);
        }

        /// <summary>
        /// Clears the cache first, then writes those cleared values into the file. Later getters
        /// therefore find user id 0 and empty strings in both places.
        /// </summary>
        public static bool ClearLoggedInUserData(Context context)
        {
            try
            {
                UserId = 0;
                Username = string.Empty;
                HashedPassword = string.Empty;

                var settings = context.GetSharedPreferences("Sidekick", FileCreationMode.Private);
                var editor = settings.Edit();
                editor.PutInt("UserId", UserId);
                editor.PutString("Username", Username);
                editor.PutString("HashedPassword", HashedPassword);
                editor.Commit();

                return true;
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex);
                return false;
            }
        }
    }
}
