/*
 * Lets the engineer pick the client's reason for aborting the job and stores that choice in the
 * task's XmlFromPda. OnCreate loads the client's abort codes and puts a placeholder entry first.
 * It fills the spinner from that list in the same order and reselects any saved code. SaveTaskData
 * maps the spinner position back to the code's Id.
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
using RalviNia.Pda.Sidekick.Core.DAL;

namespace RalviNia.Pda.Sidekick.Screens.Tasks
{
    [Activity(Label = "Abort Job")]
    public class TaskAbortJob : TaskScreenBase
    {
        private Spinner AbortCode { get; set; }
        private List<AbortCodeDTO> AbortCodes { get; set; }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.TaskAbortJob);

            AbortCodes = AbortCodeDAL.FindByClientId(ClientId);
            // Index 0 becomes the empty choice with Id -1. Spinner positions therefore still equal
            // list indexes: position 0 saves -1, and position 1 saves the client's first code.
            AbortCodes.Insert(0, new AbortCodeDTO { Id = -1, Name = QuestionnaireBL.EmptyDropdownText });
            var adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleSpinnerItem, AbortCodes.Select(ac => ac.Name).ToList());
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);

            AbortCode = FindViewById<Spinner>(Resource.Id.spnAbortCode);
            AbortCode.Adapter = adapter;
            AbortCode.Enabled = CanModify;

            var abortCodeInfo = Serialisation.Deserialize<AbortCodeInfo>(SelectedTask.XmlFromPda);
            if (abortCodeInfo != null)
            {
                // FindIndex searches the list that fed the adapter, so the index it finds is also
                // the spinner position to select.
                AbortCode.SetSelection(AbortCodes.FindIndex(ac => ac.Id == abortCodeInfo.Id));
            }
        }

        protected override void SaveTaskData(TaskDTO task)
        {
            // The Id is read by the same position that FindIndex produced when the screen was
            // built.
            task.XmlFromPda = Serialisation.Serialise(new AbortCodeInfo { Id = AbortCodes[AbortCode.SelectedItemPosition].Id });
        }
    }
}
