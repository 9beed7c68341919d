/*
 * Runs a repair task. It shows the task's stock list and a spinner of the client's repair types,
 * and stores the chosen type in the task's XmlFromPda. OnCreate fills the spinner from RepairTypes
 * in list order and reselects any saved type. SaveTaskData maps the selected position back to that
 * type's Id.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Widget;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using RalviNia.Pda.Sidekick.Core.BL;
using RalviNia.Pda.Sidekick.Core.BL.Common;

namespace RalviNia.Pda.Sidekick.Screens.Tasks
{
    [Activity(Label = "Repair")]
    public class TaskRepair : TaskScreenBase
    {
        private Spinner RepairType { get; set; }
        private List<RepairTypeDTO> RepairTypes { get; set; }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.TaskRepair);
            // Repair uses its own layout, which holds both the stock frame and the repair type
            // spinner.
            ShowStockList(Resource.Id.task_stock_frame);

            // Unlike the abort screen, no placeholder is inserted here. The first repair type is
            // selected by default, so a save stores a real type's Id even if the engineer never
            // touches the spinner.
            RepairTypes = ClientBL.FindRepairTypesByClientId(ClientId, true);
            var adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleSpinnerItem, RepairTypes.Select(rt => rt.Name).ToList());
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);

            RepairType = FindViewById<Spinner>(Resource.Id.spnRepairType);
            RepairType.Adapter = adapter;
            RepairType.Enabled = CanModify;

            var repairTypeData = Serialisation.Deserialize<RepairTypeData>(SelectedTask.XmlFromPda);
            if (repairTypeData != null)
            {
                // Spinner positions equal RepairTypes indexes because the adapter was built from
                // this list in order.
                RepairType.SetSelection(RepairTypes.FindIndex(rt => rt.Id == repairTypeData.RepairTypeId));
            }
        }

        protected override void SaveTaskData(TaskDTO task)
        {
            // Stores the Id of the type at the selected position.
            task.XmlFromPda = Serialisation.Serialise(new RepairTypeData { RepairTypeId = RepairTypes[RepairType.SelectedItemPosition].Id });
        }
    }
}
