using System;
using System.Collections.Generic;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using SQLite;

namespace RalviNia.Pda.Sidekick.Core.DAL
{
    /// <summary>Database access layer for drop down types</summary>
    public class DropDownTypeDAL : BaseDAL
    {
        /// <summary>Saves a drop down type, or if it exists, updates their details</summary>
        /// <param name="dropDownType">the drop down type</param>
        /// <returns>If it was successful or not</returns>
        public static bool InsertOrUpdate(DropDownTypeDTO dropDownType)
        {
            // Wraps the single type in a list so it shares the transaction and the error handling
            // of the list overload.
            List<DropDownTypeDTO> temp = new List<DropDownTypeDTO>();
            temp.Add(dropDownType);

            return InsertOrUpdate(temp);
        }

        /// <summary>Saves a list of drop down types, or if they exist, updates their details</summary>
        /// <param name="dropDownTypes">the drop down type</param>
        /// <returns>If it was successful or not</returns>
        public static bool InsertOrUpdate(List<DropDownTypeDTO> dropDownTypes)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // One transaction keeps the batch all-or-nothing: if an item throws before
                    // Commit, none of the rows are kept. An empty list still returns true.
                    conn.BeginTransaction();
                    // InsertOrReplace overwrites any existing row with the same primary key.
                    dropDownTypes.ForEach(ddt => conn.InsertOrReplace(ddt));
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

        /// <summary>Deletes a drop down type</summary>
        /// <param name="dropDownTypeId">Id of the drop down type</param>
        /// <returns>If delete was successful</returns>
        public static bool Delete(Int32 dropDownTypeId)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // Deletes by primary key and returns true even when no type has this id.
                    // Answers with this DropDownTypeId are left in place.
                    conn.Delete<DropDownTypeDTO>(dropDownTypeId);
                }

                return true;
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return false;
            }
        }

        /// <summary>Deletes all drop down types</summary>
        /// <returns>If delete was successful</returns>
        public static bool DeleteAll()
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    conn.DeleteAll<DropDownTypeDTO>();
                }

                return true;
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return false;
            }
        }

        /// <summary>Finds drop down types which are not in use</summary>
        /// <returns>List of drop down type</returns>
        public static List<DropDownTypeDTO> FindUnusedDropDownTypes()
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // A type counts as used only if some PublishedQuestion's DropDownTypeId refers
                    // to it; rows in DropDownAnswer are not checked. Only Id and Description are
                    // selected, so any other DTO properties keep their defaults.
                    return conn.Query<DropDownTypeDTO>(@"SELECT Id,
                                              Description
                                       FROM DropDownType
                                       WHERE RowId NOT IN (SELECT ddt.rowid
                                                           FROM DropDownType ddt
                                                           INNER JOIN PublishedQuestion pq
                                                           WHERE ddt.Id = pq.DropDownTypeId)");
                }
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                // Null means the query failed, whereas an empty list means every type is in use.
                return null;
            }
        }
    }
}
