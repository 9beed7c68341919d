using RalviNia.Pda.Sidekick.Core.DAL;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using System.Collections.Generic;
using System.Linq;

namespace RalviNia.Pda.Sidekick.Core.BL
{
    public class OutletBL
    {
        /// <summary>
        /// Wraps the outlet in a one-item list so it takes the same insert-or-update path as a
        /// batch.
        /// </summary>
        public static bool Insert(OutletDTO outlet)
        {
            var outlets = new List<OutletDTO>();
            outlets.Add(outlet);

            return Insert(outlets);
        }

        public static bool Insert(List<OutletDTO> outlets)
        {
            return OutletDAL.InsertOrUpdate(outlets);
        }

        public static bool Insert(List<ItlOutletDTO> outlets)
        {
            return ItlOutletDAL.InsertOrUpdate(outlets);
        }

        public static OutletDTO FindById(int id)
        {
            return OutletDAL.FindById(id);
        }

        public static ItlOutletDTO FindItlOutletById(int outletId)
        {
            return ItlOutletDAL.FindByOutletId(outletId);
        }

        public static List<int> GetMissingItlOutlets()
        {
            return ItlOutletDAL.FindMissingOutlets();
        }

		/// <summary>
		/// Delete the unused outlets from the item data collection, given that we have just
		/// modified the data collection
		/// </summary>
		/// <returns><c>true</c>, if unused outlets was deleted, <c>false</c> otherwise.</returns>
		public static bool DeleteUnusedOutlets()
		{
			// Delete these from the visiting data collection
			if (! OutletDAL.DeleteUnusedOutlets())
				return false;

			// Runs only after the outlet delete succeeded, so a failure there leaves ITL outlets
			// untouched.
			List<ItlOutletDTO> unused = ItlOutletDAL.FindUnused();

			// With nothing unused, the delete is skipped and the result is success.
			if (unused.Any())
				return ItlOutletDAL.DeleteByOutletId (unused.Select (o => o.OutletId).ToList());

			return true;
		}
    }
}
