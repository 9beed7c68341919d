/*
 * Caches the text, status image and service-level strip views of one question row, found once by
 * resource id. This lets an adapter refill a recycled row without new lookups. Deriving from
 * Java.Lang.Object lets it live in a view's Tag, and the empty constructor leaves every field
 * null.
 */
namespace RalviNia.Pda.Sidekick.Adapters.ViewHolders
{
    using Android.Views;
    using Android.Widget;

    public class QuestionListItemViewHolder : Java.Lang.Object
    {
        public TextView Ordinal;

        public TextView Question;

        public TextView QuestionType;
        		
        public ImageView Status;

	    public LinearLayout SlaLayout;

        public QuestionListItemViewHolder()
        {
            
        }

	    public QuestionListItemViewHolder(View parent)
	    {
	        Ordinal = parent.FindViewById<TextView>(Resource.Id.questionCode);
	        Question = parent.FindViewById<TextView>(Resource.Id.question);
	        QuestionType = parent.FindViewById<TextView>(Resource.Id.questionType);
	        Status = parent.FindViewById<ImageView>(Resource.Id.questionStatus);
	        SlaLayout = parent.FindViewById<LinearLayout>(Resource.Id.slaLayout);
	    }

    }
}
