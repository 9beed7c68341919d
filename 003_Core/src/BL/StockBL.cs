/*
 * Business-layer front over the stock data-access classes: saving and deleting stock, kits,
 * categories and holdings, building filtered stock lists, and counting shortfalls. Most methods
 * forward straight to one DAL call. The list finders wrap the caller's text as a %text% wildcard
 * pattern and choose the list through four fixed arguments. HasCreatedNegatives compares two usage
 * summaries, and the two count methods query the remote service with the stored user's
 * credentials, returning 0 on any failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using RalviNia.Pda.Sidekick.Core.DAL;

namespace RalviNia.Pda.Sidekick.Core.BL
{
    public class StockBL
    {
        /// <summary>
        /// The stock lists offered when choosing stock, one for each Find...StockInfoByUser method.
        /// </summary>
        public enum StockFilter
        {
            All,
            Kit,
            NonKit,
            Required,
            Available
        }

        /// <summary>
        /// The four InsertOrUpdate overloads differ only by list type and return the DAL result
        /// unchanged.
        /// </summary>
        public static bool InsertOrUpdate(List<StockDTO> stock)
        {
            return StockDAL.InsertOrUpdate(stock);
        }

        public static bool InsertOrUpdate(List<StockCategoryDTO> stockCategories)
        {
            return StockCategoryDAL.InsertOrUpdate(stockCategories);
        }

        public static bool InsertOrUpdate(List<StockKitDTO> stockKit)
        {
            return StockKitPartDAL.InsertOrUpdate(stockKit);
        }

        public static bool InsertOrUpdate(List<StockHoldingDTO> stockHolding)
        {
            return StockHoldingDAL.InsertOrUpdate(stockHolding);
        }

        public static bool DeleteStockHolding(int userId)
        {
            return StockHoldingDAL.DeleteByUserId(userId);
        }

        /// <summary>
        /// &amp;&amp; stops at the first false: kit parts are deleted first, then stock, then
        /// categories, and a failed step leaves the later tables untouched.
        /// </summary>
        public static bool DeleteByClientId(int clientId)
        {
            return (StockKitPartDAL.DeleteByClientId(clientId) && StockDAL.DeleteByClientId(clientId) &&
                    StockCategoryDAL.DeleteByClientId(clientId));
        }

        public static List<int> GetStockWithMissingInfo()
        {
            var taskStockStockIds = TaskStockDAL.GetStockIdsWhichRequireInfo();
            var stockHoldingStockIds = StockHoldingDAL.GetStockIdsWhichRequireInfo();
            // Concat keeps duplicates, so an id needing info in both sources appears twice in the
            // result.
            return taskStockStockIds.Concat(stockHoldingStockIds).ToList();
        }

        public static StockHoldingDTO FindStockHoldingByStockId(int userId, int stockId)
        {
            return StockHoldingDAL.FindByStockId(userId, stockId);
        }

        public static List<StockListDTO> FindByStockInfoByUser(int clientId, int userId, string filter)
        {
            // Leading and trailing % and spaces are trimmed before wrapping, so " %bolt% " becomes
            // "%bolt%"; a null filter throws. The five finders differ only in the last four
            // arguments: All true,true,0,0; Kit true,false,0,0; NonKit false,true,0,0; Required
            // true,true,0,1; Available true,true,1,0.
            return ViewDAL.FindStockListByUserId(clientId, userId, string.Format(@"%{0}%", filter.Trim('%', ' ')), true, true,
                                                                                       0, 0);
        }

        public static List<StockListDTO> FindKitStockInfoByUser(int clientId, int userId, string filter)
        {
            return ViewDAL.FindStockListByUserId(clientId, userId, string.Format(@"%{0}%", filter.Trim('%', ' ')), true, false,
                                                                                       0, 0);
        }

        public static List<StockListDTO> FindNonKitStockInfoByUser(int clientId, int userId, string filter)
        {
            return ViewDAL.FindStockListByUserId(clientId, userId, string.Format(@"%{0}%", filter.Trim('%', ' ')), false, true,
                                                                                       0, 0);
        }

        public static List<StockListDTO> FindRequiredStockInfoByUser(int clientId, int userId, string filter)
        {
            return ViewDAL.FindStockListByUserId(clientId, userId, string.Format(@"%{0}%", filter.Trim('%', ' ')), true, true, 0,
                                                                                       1);
        }

        public static List<StockListDTO> FindAvailableStockInfoByUser(int clientId, int userId, string filter)
        {
            return ViewDAL.FindStockListByUserId(clientId, userId, string.Format(@"%{0}%", filter.Trim('%', ' ')), true, true, 1,
                                                                                       0);
        }

        /// <summary>
        /// Whether the quantity saved against the task takes the user's usable holding of the stock item
        /// (or of the parts of a kit) below zero, where it was not below zero without the task.
        /// </summary>
        public static async Task<bool> HasCreatedNegatives(int userId, int taskId, int stockId)
        {
            // The summaries are awaited one after the other, the second also passing taskId. E.g.
            // with usable 3, installed 5 with the task and 2 without, only the first is negative,
            // so the result is true; if both are negative it is false.
            var usage = await StoredProcedureDAL.StockUsageSummary(userId, stockId);
            var usageWithoutTask = await StoredProcedureDAL.StockUsageSummary(userId, stockId, taskId);

            return IsNegative(usage) && !IsNegative(usageWithoutTask);
        }

        private static bool IsNegative(List<StockUsageSummaryDTO> usage)
        {
            // A null UsableQuantity counts as 0, so any positive installed quantity on such a row
            // is negative; an empty summary is never negative.
            return usage.Any(u => u.Installed > (u.UsableQuantity ?? 0));
        }

        /// <summary>
        /// Returns 0 for a missing user and for any failure, logging only non-network errors, so a
        /// 0 may mean either; ScheduledTasksBL raises nothing for 0.
        /// </summary>
        public static int GetNegativeStockCount(int userId)
        {
            try
            {
                var user = UserBL.FindById(userId);
                if (user == null)
                    return 0;
                
                return DAL.Service.NegativeStockCount(user.Username, user.Password);
            }
            catch (WebException)
            {
                return 0;
            }
            catch (Exception e)
            {
                Logging.SaveException(e);
                return 0;
            }
        }

        /// <summary>
        /// Same shape as GetNegativeStockCount: 0 on a missing user or any exception, with only
        /// non-network exceptions logged.
        /// </summary>
        public static int PendingDeliveriesCount(int userId)
        {
            try
            {
                var user = UserBL.FindById(userId);
                if (user == null)
                    return 0;
                
                return DAL.Service.PendingDeliveries(user.Username, user.Password);
            }
            catch (WebException)
            {
                return 0;
            }
            catch (Exception e)
            {
                Logging.SaveException(e);
                return 0;
            }
        }
    }
}
