using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using RalviNia.Pda.Sidekick.Tests.Service;
using SkiaSharp;

namespace RalviNia.Pda.Sidekick.Tests.App
{
    /// <summary>
    /// The steps the job and task tests share: open a job from the job list, open its tasks, enter a quantity, take a photo.
    /// </summary>
    public abstract class JobTestBase : AppTestBase
    {
        protected JobTestBase(ScalarServiceFixture service) : base(service)
        {
            PhotoFile = Path.Combine(DataFolder, "photo.jpg");
            // This is a 1024×768 solid-colour JPEG at quality 90. It lives in the test's data
            // folder, so it is deleted along with that folder.
            using (var bitmap = new SKBitmap(1024, 768))
            {
                bitmap.Erase(SKColors.SkyBlue);
                File.WriteAllBytes(PhotoFile, bitmap.Encode(SKEncodedImageFormat.Jpeg, 90).ToArray());
            }
        }

        protected string PhotoFile { get; }

        /// <summary>
        /// Logs in, downloads and opens the detail screen of the job with the given id.
        /// </summary>
        protected static string OpenJob(int jobId)
        {
            var screen = LoginAndDownload();
            // The row is looked up by the job id shown between bars, because sorting or filtering
            // can change a job's position.
            var row = Regex.Match(screen, @"\[(\d+)\] [^\n]*\| " + jobId + @" \|").Groups[1].Value;
            return Do("item listJobs " + row, "click btnDetails");
        }

        /// <summary>
        /// Opens the task at the position of the job's task list, opening and leaving each task before it first (a task starts once the one before it has).
        /// </summary>
        protected static string OpenTask(int position)
        {
            // Position 0 opens no task first. Otherwise each earlier task is opened and left,
            // because a task starts only once the one before it has.
            foreach (var before in Enumerable.Range(0, position))
            {
                Do("item pager 1", "item android:list " + before, "back");
            }
            return Do("item pager 1", "item android:list " + position);
        }

        /// <summary>
        /// Enters the quantity of the stock list's row.
        /// </summary>
        protected static string Quantity(int row, int quantity)
        {
            // The row is the stock list's position, and the positive button confirms the quantity
            // dialog.
            return Do("item android:list " + row, "type txtStockQuantity " + quantity, "button positive");
        }

        /// <summary>
        /// Takes a photo through the task's menu, with a comment.
        /// </summary>
        protected string TakePhoto(string comment)
        {
            // The photo command hands in the prepared file where the camera would.
            return Do("menu menu_take_photo", "click btnNewPhoto", "photo " + PhotoFile, "type editTextPhotoComment " + comment, "click btnSavePhoto", "click btnDone");
        }
    }
}
