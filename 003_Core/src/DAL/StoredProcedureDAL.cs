/*
 * Runs one SQL query that totals how much of one stock item an engineer has used across tasks on
 * jobs assigned to them. Kits are expanded into their parts. For each resulting stock id, the
 * query returns installed and uplifted totals next to the engineer's usable and uplift holding.
 */
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RalviNia.Pda.Sidekick.Core.DAL
{
    public class StoredProcedureDAL : BaseDAL
    {
        /// <summary>
        /// The default excludedTaskId of 0 only excludes a task whose Id is 0.
        /// </summary>
        public static async Task<List<StockUsageSummaryDTO>> StockUsageSummary(int engineerUserId, int stockId, int excludedTaskId = 0)
        {
            System.Func<List<StockUsageSummaryDTO>> useCase = () =>
            {
                // The five ? markers bind in order: engineer, stockId three times (kit, part or
                // plain stock match), then the excluded task. A kit line's quantity is multiplied
                // by its part quantity, e.g. 2 kits of 3 parts count as 6, and non-kit lines count
                // once. Rows of task type 13 add to Uplifted and all others add to Installed. Jobs
                // with status 99 are skipped. HAVING drops groups whose raw, unmultiplied
                // quantities net to zero.
                return GetConnection().Query<StockUsageSummaryDTO>(
                    @" SELECT  IFNULL(skp.PartStockId, ts.StockId) AS StockId,                                        
                                            SUM(CASE WHEN t.TypeId != 13 THEN (ts.quantityinstalled * IFNULL(skp.Quantity, 1)) ELSE 0 END) AS Installed,
                                            SUM(CASE WHEN t.TypeId = 13 THEN (ts.quantityinstalled * IFNULL(skp.Quantity, 1)) ELSE 0 END) AS Uplifted,
                                            sh.Usable AS UsableQuantity,
                                            sh.Uplift AS UpliftQuantity
                                    FROM taskstock ts
                                    inner join task t on ts.taskid = t.Id
                                    inner join job j on t.jobid = j.Id
                                    left join StockKitPart skp ON ts.StockId = skp.KitStockId
                                    left join StockHolding sh on j.AssignedToUserId = sh.UserId AND IFNULL(skp.PartStockId, ts.StockId) = sh.StockId
                                    where quantityinstalled != 0
                                    and j.assignedtouserid = ?
                                    AND (skp.KitStockId = ? OR skp.PartStockId = ? OR ts.StockId = ?)
                                    AND t.Id != ?
                                    AND j.StatusId != 99
                                    GROUP BY IFNULL(skp.PartStockId, ts.StockId), sh.Usable, sh.Uplift
                                    having  SUM(ts.quantityinstalled) != 0",
                    engineerUserId, stockId, stockId, stockId, excludedTaskId);
            };
            // The synchronous query delegate is passed to ActionQueryAsync and its result awaited.
            return await ActionQueryAsync(useCase);
        }
    }
}
