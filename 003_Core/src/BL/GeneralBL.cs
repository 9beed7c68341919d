using System;
using System.IO;
using System.Net;
using System.Reflection;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Core.DAL;

namespace RalviNia.Pda.Sidekick.Core.BL
{
    public static class GeneralBL
    {
        public const int ApplicationId = 16;

        /// <summary>
        /// Performs an initial setup by copying the default database to the local device / SD Card.
        /// </summary>
        public static void Setup()
        {
            // Locate the database file stored inside of the application resrouces.
            var assembly = Assembly.GetExecutingAssembly();

            // Must match the embedded resource's full name exactly; GetManifestResourceStream
            // returns null when no resource has this name.
            using (var dbFromResource = assembly.GetManifestResourceStream("RalviNia.Pda.Sidekick.Core.Database.sidekick.db"))
            {
                // FileMode.Create truncates any existing database, so all local data is replaced
                // by the bundled copy.
                using (var dbOnDisk = new FileStream(IO.DatabaseFilePath, FileMode.Create))
                {
                    // Read the contents of the database file stored in resources and write to the 
                    // location where SQLite will be expecting it to be.
                    IO.ReadWriteStream(dbFromResource, dbOnDisk);
                }
            }
        }

        /// <summary>
        /// Uploads the full database to the server in chunks.
        /// </summary>
        /// <param name="update">This will be fired to reveal updates on progress</param>
        /// <param name="username">The username of the account to use when uplaoding the database</param>
        /// <param name="hashedPassword">The password of the account to use when uploading the database</param>
        /// <param name="userId">The ID of the user who's database file we are uploading</param>
        /// <param name="startingByte">The number of bytes to start at</param>
        /// <returns>True indicates success, false indiciates failure</returns>
        public static bool UploadDatabase(EventHandler<ActionProgressEventArgs> update,
                                          string username, string hashedPassword,
                                          int userId, int startingByte)
        {
            try
            {
                var start = startingByte;
                // Each chunk is one server call; a 100,000-byte file sends 32768, 32768, 32768 and
                // 1696 bytes.
                var chunkSize = 32768; // 32KB
                var chunk = new byte[chunkSize];

                using (var dbFile = new FileStream(IO.DatabaseFilePath, FileMode.Open, FileAccess.Read))
                {
                    // Get some info about the database file.
                    var dbFileInfo = new FileInfo(IO.DatabaseFilePath);
                    // Sent unchanged with every chunk of this upload.
                    var lastAccessTime = dbFileInfo.LastAccessTime.ToString("yyyyMMdd-HHmmss");
                    var length = dbFileInfo.Length;
                    
                    // Setup file stream to begin uploading from where we last left off (hopefully at the start).
                    dbFile.Position = start;
                    
                    // Track when we have reached the end of the file.
                    var endOfFile = false;

                    // Fire an event first up to show that we've started.
                    FireUpdate(update, start * 1f / length * 1f, startingByte, UploadDatabaseProgress.UploadingFile);

                    // When startingByte already equals length, no chunk is sent and Completed is
                    // still fired.
                    while (start != length)
                    {
                        // Read a chunk of the database file at a time.
                        var chunkArraySize = dbFile.Read(chunk, 0, chunkSize);

                        // A short read means the final chunk; the buffer is trimmed so only bytes
                        // actually read are sent.
                        if (chunkArraySize != chunk.Length)
                        {
                            // Reached the end of the file.
                            chunkSize = chunkArraySize;
                            var endChunk = new byte[chunkArraySize];
                            Array.Copy(chunk, endChunk, chunkArraySize);
                            chunk = endChunk;
                            endOfFile = true;
                        }
                        // Catches a full-size final chunk, which the short-read check misses, e.g.
                        // a 65536-byte file ends on its second 32768-byte read.
                        endOfFile = endOfFile || start + chunkArraySize == length;

                        // Submit chunk to server.
                        if (!DAL.Service.UploadDatabaseFile(username, hashedPassword, userId, chunk, start, lastAccessTime, endOfFile))
                        {
                            // Stops without advancing; the last progress event's ActionIndex holds
                            // the offset to pass back as startingByte to resume.
                            return false;
                        }

                        // Increment starting point.
                        start += chunkArraySize;

                        // Notify listeners of our progress.
                        FireUpdate(update, start * 1f / length * 1f, start, UploadDatabaseProgress.UploadingFile);
                    }
                }

                // Completion reports ActionIndex 0 and Progress 1, not the final offset.
                FireUpdate(update, 1, 0, UploadDatabaseProgress.Completed);
                return true;
            }
            catch(WebException ex)
            {
                // Network failures are logged and reported as false rather than thrown to the
                // caller.
                Logging.SaveException(ex);
                return false;
            }
            catch (Exception eex)
            {
                Logging.SaveException(eex);
                return false;
            }
        }

        /// <summary>
        /// Used to send update notifications to the UI for progress updates.
        /// </summary>
        private static void FireUpdate(EventHandler<ActionProgressEventArgs> update, double progress, int dataIndex,
                                       UploadDatabaseProgress message)
        {
            if (update != null)
            {
                // The sender is always null; Progress is a 0–1 fraction, e.g. 32768 of 65536 bytes
                // gives 0.5.
                update(null, new ActionProgressEventArgs
                                 {
                                     ActionIndex = dataIndex,
                                     MessageIndex = (int)message,
                                     Progress = progress
                                 });
            }
        }

        /// <summary>
        /// Performs a database cleanup. This will forece ALL DATA WITHIN THE PDA TO BE REMOVED
        /// USE WITH CAUTION.
        /// </summary>
        public static bool ClearAllData()
        {
            // Stops at the first DeleteAll that fails, so tables already cleared stay empty while
            // later ones keep their data.
            if(!AbortCodeDAL.DeleteAll()){
                return false;
            }

            if(!AnswerDAL.DeleteAll()){
                return false;
            }
            
            if(!ClientDAL.DeleteAll()){
                return false;
            }

            if(!DropDownAnswerDAL.DeleteAll()){
                return false;
            }

            if(!DropDownTypeDAL.DeleteAll()){
                return false;
            }
                     
            if(!ItlOutletDAL.DeleteAll()){
                return false;
            }
            
            if (!JobDAL.DeleteAll())
            {
                return false;
            }

            if (!OutletDAL.DeleteAll())
            {
                return false;
            }

            if (!PatTestDAL.DeleteAll())
            {
                return false;
            }

            if (!PhotoTaskDAL.DeleteAll())
            {
                return false;
            }

            if(!ProjectDAL.DeleteAll()){
                return false;
            }

            if (!PublishedQuestionDAL.DeleteAll())
            {
                return false;
            }

            if (!PublishedQuestionnaireDAL.DeleteAll())
            {
                return false;
            }
                        
            if(!QuestionPrePopulationDAL.DeleteAll()){
                return false;
            }

            if(!RepairTypeDAL.DeleteAll()){
                return false;
            }

            if(!StockDAL.DeleteAll()){
                return false;
            }

            if (!StockCategoryDAL.DeleteAll())
            {
                return false;
            }

            if(!StockHoldingDAL.DeleteAll()){
                return false;
            }

            if (!StockKitPartDAL.DeleteAll())
            {
                return false;
            }

            if(!StoreAreaDAL.DeleteAll()){
                return false;
            }

            if (!TaskDAL.DeleteAll())
            {
                return false;
            }

            if (!TaskFileDAL.DeleteAll())
            {
                return false;
            }

            if (!TaskQuestionnaireDAL.DeleteAll())
            {
                return false;
            }

            if (!TaskStockDAL.DeleteAll())
            {
                return false;
            }

            if (!TimingDAL.DeleteAll())
            {
                return false;
            }

            if (!UserDAL.DeleteAll())
            {
                return false;
            }

            if (!UserLocationDAL.DeleteAll())
            {
                return false;
            }

            if (!UserNotificationDAL.DeleteAll())
            {
                return false;
            }

            if (!UserPdaConfigurationDAL.DeleteAll())
            {
                return false;
            }
            
            // Free up de-allocated space.
            if(!BaseDAL.Vacuum()){
                return false;
            }

            return true;
        }

        /// <summary>
        /// Passed to listeners as MessageIndex by integer value, so reordering changes what they
        /// receive.
        /// </summary>
        private enum UploadDatabaseProgress
        {
            UploadingFile,
            Completed
        }
    }
}
