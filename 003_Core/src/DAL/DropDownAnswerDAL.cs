using System;
using System.Collections.Generic;
using System.Linq;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using SQLite;

namespace RalviNia.Pda.Sidekick.Core.DAL
{
    /// <summary>Database access layer for drop down answers</summary>
    public class DropDownAnswerDAL : BaseDAL
    {
        /// <summary>Saves a drop down answer, or if it exists, updates their details</summary>
        /// <param name="dropDownAnswer">the drop down answer</param>
        /// <returns>If it was successful or not</returns>
        public static bool InsertOrUpdate(DropDownAnswerDTO dropDownAnswer)
        {
            // Wraps the single answer in a list so it shares the transaction and the error
            // handling of the list overload.
            List<DropDownAnswerDTO> temp = new List<DropDownAnswerDTO>();
            temp.Add(dropDownAnswer);

            return InsertOrUpdate(temp);
        }

        /// <summary>Saves a list of drop down answers, or if they exist, updates their details</summary>
        /// <param name="dropDownAnswers">the drop down answer</param>
        /// <returns>If it was successful or not</returns>
        public static bool InsertOrUpdate(List<DropDownAnswerDTO> dropDownAnswers)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // One transaction keeps the batch all-or-nothing: if an item throws before
                    // Commit, the connection closes without committing and none of the rows are
                    // kept. An empty list commits nothing and still returns true.
                    conn.BeginTransaction();
                    // InsertOrReplace overwrites any existing row with the same primary key
                    // instead of failing on the duplicate.
                    dropDownAnswers.ForEach(dda => conn.InsertOrReplace(dda));
                    conn.Commit();
                }

                return true;
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return false;
            }
        }

        /// <summary>Deletes drop down answers by drop down type</summary>
        /// <param name="dropDownTypeId">Id of the drop down type</param>
        /// <returns>If delete was successful</returns>
        public static bool DeleteByDropDownTypeId(Int32 dropDownTypeId)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // Returns true even when no answers have this type id.
                    conn.Execute(@"DELETE
                                       FROM DropDownAnswer
                                       WHERE DropDownTypeId = ?", dropDownTypeId);
                }

                return true;
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return false;
            }
        }

        /// <summary>Deletes all drop down answers</summary>
        /// <returns>If delete was successful</returns>
        public static bool DeleteAll()
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    conn.DeleteAll<DropDownAnswerDTO>();
                }

                return true;
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return false;
            }
        }

        /// <summary>Gets drop down answers by drop down type id</summary>
        /// <param name="dropDownTypeId">Id of the drop down type</param>
        /// <returns>The drop down answer</returns>
        public static List<DropDownAnswerDTO> FindByTypeId(Int32 dropDownTypeId)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    return conn.Table<DropDownAnswerDTO>().Where(dda => dda.DropDownTypeId == dropDownTypeId).ToList();
                }
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                // Null means the query failed, whereas a type with no answers gives an empty list.
                return null;
            }
        }
    }
}
