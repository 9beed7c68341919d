/*
 * Declares the callback interfaces that screens implement for answers, photo capture, image
 * loading, PAT updates and question selection. It also declares the request codes and screen
 * orientations shared across screens.
 */
namespace RalviNia.Pda.Sidekick.Common
{
    using Android.Content.PM;
    using Android.OS;
    using Android.Runtime;
    using Android.Views;

    public interface IAnswerActivity
    {
        #region Public Methods and Operators

        /// <summary>
        /// Passes the new answer together with the validity result, so the implementer receives
        /// both in a single call.
        /// </summary>
        void AnswerChanged(TransferObjects.AnswerDTO answerValue, bool isValid);

        void FragmentInitialised();

        #endregion
    }

    public interface ICapturePhotos 
    {
        void OnFinish();

        int GetSelectedTaskId();

        /// <summary>
        /// Nullable, so an implementer can report that there is no question.
        /// </summary>
        int? GetQuestionId();
    }

    interface IImageCaching
    {
        Android.Graphics.Bitmap GetBitmap(string fullFilePath, int width, int height);
    }

    interface IPatUpdatedListener
    {
        void OnUpdated();
        Core.BL.Common.PatTestResults PatTest { get; } 
        bool DisableAllControls { get; }
    }

    interface IQuestionSelectedListener
    {
        void OnSelected(int questionId, int instanceVersion, int selectedTaskId);
        void OnUpdated();
        bool QuestionnaireInProgess { get; }
    }

    /// <summary>
    /// Explicit values keep each code fixed and distinct, so a new code needs an unused number.
    /// </summary>
    public enum RequestCodes
    {
        TakePhoto = 1, 

        AddStock = 2, 
        
        AttachPhoto = 3,

        NormalEngineerComments = 4,

        AbortEngineerComments = 5,

        CaptureSignature = 6, 

        ScheduledTask = 7
    }

    /// <summary>
    /// Members take the default values 0 to 3 in declaration order.
    /// </summary>
    public enum ScreenOrientation
    {
        Landscape, 

        Portrait, 
        
        Landscape180, 
        
        Portrait180
    }
}
