using System.Collections.Generic;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using RalviNia.Pda.Sidekick.Core.DAL;

namespace RalviNia.Pda.Sidekick.Core.BL
{
    /// <summary>
    /// Business Logic class for Clients, with their abort codes and repair types.
    /// </summary>
    public class ClientBL
    {
        public static bool InsertOrUpdate(ClientDTO client)
        {
            return ClientDAL.InsertOrUpdate(client);
        }

        public static bool InsertOrUpdate(List<AbortCodeDTO> abortCodes)
        {
            return AbortCodeDAL.InsertOrUpdate(abortCodes);
        }

        public static bool InsertOrUpdate(List<RepairTypeDTO> repairTypes)
        {
            return RepairTypeDAL.InsertOrUpdate(repairTypes);
        }

        public static ClientDTO FindById(int clientId)
        {
            return ClientDAL.FindById(clientId);
        }

        public static ClientDTO FindByTaskId(int taskId)
        {
            return ClientDAL.FindByTaskId(taskId);
        }

        public static List<ClientDTO> FindByUserId(int userId)
        {
            return ClientDAL.FindByUserId(userId);
        }

        /// <summary>
        /// Fetches the repair types of a client, with a leading "Please select..." entry if asked.
        /// </summary>
        public static List<RepairTypeDTO> FindRepairTypesByClientId(int clientId, bool includeBlank)
        {
            // The DAL list is changed in place by the insert below.
            List<RepairTypeDTO> repairTypes = RepairTypeDAL.FindByClientId(clientId);
            if (includeBlank)
            {
                // Id -1 is kept at index 0 so callers can tell that no real repair type was
                // chosen.
                repairTypes.Insert(0, new RepairTypeDTO()
                                          {
                                              ClientId = clientId,
                                              Id = -1,
                                              Name = QuestionnaireBL.EmptyDropdownText
                                          });
            }
            return repairTypes;
        }

        /// <summary>
        /// Clients that no longer belong to any project.
        /// </summary>
        public static List<ClientDTO> GetUnusedClients()
        {
            return ClientDAL.FindUnused();
        }

        /// <summary>
        /// Deletes a client together with its abort codes, repair types and stock.
        /// </summary>
        public static bool DeleteClientById(int clientId)
        {
            // Children are deleted before the client. `&&` stops at the first failure, and earlier
            // deletes stay done, so a false result can leave a partly deleted client.
            return AbortCodeDAL.DeleteByClientId(clientId) && RepairTypeDAL.DeleteByClientId(clientId) &&
                   StockBL.DeleteByClientId(clientId) && ClientDAL.DeleteByClientId(clientId);
        }

        /// <summary>
        /// Jobs of the ITL client (392) carry further outlet information (ItlOutlet), shown on its own tab.
        /// </summary>
        public static bool RequiresFurtherInformation(int clientId)
        {
            // Must match the client check in DataSyncronisationBL.DownloadData, which downloads
            // the ITL outlet data.
            return clientId == 392;
        }
    }
}
