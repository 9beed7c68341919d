/*
 * Asks whether a PAT test is required and stores the answer in the task's XmlFromPda. OnCreate
 * restores a saved answer into the Yes and No buttons. SaveTaskData writes PatSurveyData only when
 * one of the two is checked.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using RalviNia.Pda.Sidekick.Core.BL.Common;

namespace RalviNia.Pda.Sidekick.Screens.Tasks
{
    [Activity(Label = "PAT Survey")]
    public class TaskPatSurvey : TaskScreenBase
    {
        private RadioButton Yes { get; set; }
        private RadioButton No { get; set; }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.screen_answerBoolean);
            Title = Resources.GetString(Resource.String.PatRequiredQuestion);

            Yes = FindViewById<RadioButton>(Resource.Id.AnswerYes);
            No = FindViewById<RadioButton>(Resource.Id.AnswerNo);
            Yes.Enabled = CanModify;
            No.Enabled = CanModify;

            // With no saved data, both buttons stay unchecked, so the screen shows that no answer
            // has been given.
            var patSurveyData = Serialisation.Deserialize<PatSurveyData>(SelectedTask.XmlFromPda);
            if (patSurveyData != null)
            {
                Yes.Checked = patSurveyData.Required;
                No.Checked = !patSurveyData.Required;
            }
        }

        protected override void SaveTaskData(TaskDTO task)
        {
            // When neither button is checked the result is an empty string, not a saved "No". Only
            // an explicit choice stores Required, which is true for Yes and false for No.
            task.XmlFromPda = Yes.Checked || No.Checked
                ? Serialisation.Serialise(new PatSurveyData { Required = Yes.Checked })
                : string.Empty;
        }
    }
}
