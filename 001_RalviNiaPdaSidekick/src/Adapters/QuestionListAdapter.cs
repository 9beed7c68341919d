/*
 * Fills a list with questionnaire questions, one QuestionListItem row each. A view holder kept in
 * the row's Tag lets recycled rows skip the view lookups. Each row shows the ordinal, the question
 * text, a label for the answer type and a status icon. Its background is coloured by the service
 * level that QuestionnaireBL computes for the question, which ColourManager turns into a drawable
 * resource.
 */
namespace RalviNia.Pda.Sidekick.Adapters
{
    using System.Collections.Generic;

    using Android.App;
    using Android.Views;
    using Android.Widget;

    using Adapters.ViewHolders;

    using RalviNia.Pda.Sidekick.Common;
    using RalviNia.Pda.Sidekick.Common.TransferObjects;
    using RalviNia.Pda.Sidekick.Core.BL;

    public class QuestionListAdapter : BaseAdapter<QuestionListDTO>
    {
        #region Properties

        protected Activity Context { get; set; }

        protected IList<QuestionListDTO> Questions { get; set; }

        #endregion

        #region Constructors and Destructors

        public QuestionListAdapter(Activity context, IList<QuestionListDTO> questions)
        {
            Context = context;
            Questions = questions;
        }

        #endregion

        #region Public Methods and Operators

        public override int Count
        {
            get
            {
                return Questions.Count;
            }
        }

        public override QuestionListDTO this[int position]
        {
            get
            {
                return Questions[position];
            }
        }

        public override long GetItemId(int position)
        {
            // The question's id becomes the row id.
            return Questions[position].QuestionId;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = Questions[position];

            var view = convertView;
            QuestionListItemViewHolder viewHolder;
            // A new row gets a holder stored in its Tag. A recycled row must already carry one,
            // because the cast below assumes it.
            if (view == null)
            {
                view = Context.LayoutInflater.Inflate(Resource.Layout.QuestionListItem, parent, false);
                viewHolder = new QuestionListItemViewHolder(view);
                view.Tag = viewHolder;
            }
            else
            {
                viewHolder = (QuestionListItemViewHolder)view.Tag;
            }

            // An ordinal of 3 is shown as "3)".
            viewHolder.Ordinal.Text = string.Format("{0})", item.Ordinal);
            viewHolder.Question.Text = item.Question;
            viewHolder.QuestionType.Text = GetQuestionType(item.AnswerTypeId);
            // The icon is set on every call, so a recycled row never keeps the icon of the
            // question it showed before.
            viewHolder.Status.SetImageResource(GetQuestionStatusResource(item.Status));

            // The service level is worked out from the question item each time the row is drawn,
            // not cached in the holder.
            viewHolder.SlaLayout.SetBackgroundResource(ColourManager.ServiceLevelResource(QuestionnaireBL.CurrentServiceLevel(item)));

            return view;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Maps the numeric answer type to a display label. Any id outside the listed
        /// QuestionnaireBL.AnswerType members shows "Unknown".
        /// </summary>
        private static string GetQuestionType(int answerTypeId)
        {
            switch (answerTypeId)
            {
                case (int)QuestionnaireBL.AnswerType.Barcode:
                    return "Barcode Scan";
                case (int)QuestionnaireBL.AnswerType.Boolean:
                    return "Yes / No";
                case (int)QuestionnaireBL.AnswerType.Date:
                    return "Date";
                case (int)QuestionnaireBL.AnswerType.DropDown:
                    return "Dropdown";
                case (int)QuestionnaireBL.AnswerType.Integer:
                    return "Numeric";
                case (int)QuestionnaireBL.AnswerType.Location:
                    return "Location";
                case (int)QuestionnaireBL.AnswerType.Selection:
                    return "Multi Selection";
                case (int)QuestionnaireBL.AnswerType.String:
                    return "Text";
                case (int)QuestionnaireBL.AnswerType.Time:
                    return "Time";
                default:
                    return "Unknown";
            }
        }

        /// <summary>
        /// Matches the status string exactly, case included, so "answered" in lower case falls to
        /// the default. Any unlisted value, null among them, gets the blank icon.
        /// </summary>
        private static int GetQuestionStatusResource(string status)
        {
            switch (status)
            {
                case "Not Answered":
                    return Resource.Drawable.ic_info_outline_grey_400_48dp;
                case "Skipped":
                    return Resource.Drawable.ic_not_interested_grey_400_48dp;
                case "Answered":
                    return Resource.Drawable.ic_flag_grey_400_48dp;
                default:
                    return Resource.Drawable.ic_blank;
            }
        }

        #endregion
    }
}
