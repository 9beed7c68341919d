/*
 * Records who signs for a task. The signer's name and role go into the task's XmlFromPda, and the
 * signature image is captured by another screen. OnCreate restores a saved name and role and
 * enables the inputs only when the task can be modified. The capture button starts the capture
 * screen. OnActivityResult saves the returned image as a signature file of the task. SaveTaskData
 * writes the name and role when the task is finished.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using RalviNia.Pda.Sidekick.Core.BL;
using RalviNia.Pda.Sidekick.Core.BL.Common;

namespace RalviNia.Pda.Sidekick.Screens.Tasks
{
    [Activity(Label = "Signature")]
    public class TaskSignature : TaskScreenBase
    {
        private EditText SignatureName { get; set; }
        private EditText SignatureRole { get; set; }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.TaskSignature);

            SignatureName = FindViewById<EditText>(Resource.Id.txtSignatureName);
            SignatureRole = FindViewById<EditText>(Resource.Id.txtSignatureRole);
            var captureButton = FindViewById<Button>(Resource.Id.btnCaptureSignature);
            SignatureName.Enabled = CanModify;
            SignatureRole.Enabled = CanModify;
            captureButton.Enabled = CanModify;
            // The result comes back under the CaptureSignature request code, which
            // OnActivityResult below handles.
            captureButton.Click += (sender, args) => StartActivityForResult(IntentFactory.CaptureSignatureScreen(this), (int)RequestCodes.CaptureSignature);

            var signatureData = Serialisation.Deserialize<SignatureData>(SelectedTask.XmlFromPda);
            if (signatureData != null)
            {
                SignatureName.Text = signatureData.Name;
                SignatureRole.Text = signatureData.Role;
            }
        }

        /// <summary>
        /// The base runs first. On an Ok result it reloads the task, and its switch has no case for
        /// CaptureSignature, so only this method saves the signature.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (requestCode == (int)RequestCodes.CaptureSignature && resultCode == Result.Ok)
            {
                // The image path comes from the "path" extra. DeleteAfterSave is set on the
                // request, and the image is stored as an engineer-created signature file of the
                // task.
                var saved = ImagingManager.SavePhoto(new SavePhotoRequest(SelectedTaskId, data.GetStringExtra("path"), TaskBL.TaskFileType.Signature)
                {
                    CreationType = TaskBL.TaskFileCreationType.Engineer,
                    DeleteAfterSave = true
                });
                Toast.MakeText(this, Resources.GetString(saved ? Resource.String.formSaved : Resource.String.genericError), ToastLength.Short).Show();
            }
        }

        protected override void SaveTaskData(TaskDTO task)
        {
            // Only the typed name and role go into XmlFromPda; the signature image is stored
            // separately as a task file.
            task.XmlFromPda = Serialisation.Serialise(new SignatureData { Name = SignatureName.Text, Role = SignatureRole.Text });
        }
    }
}
