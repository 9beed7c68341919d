/*
 * Lists job tasks in TaskListItem rows through a view holder kept in each row's Tag. GetView sets
 * each shown field and its visibility on every call, so a recycled row takes on the new task's
 * values. Icons come from two private lookups: one by task type id, and one from the task's
 * suspended, completed and aborted flags. The row background comes from the service level that
 * TaskBL computes, which ColourManager turns into a resource.
 */
namespace RalviNia.Pda.Sidekick.Adapters
{
    using System.Collections.Generic;

    using Android.App;
    using Android.Views;
    using Android.Widget;

    using RalviNia.Pda.Sidekick.Adapters.ViewHolders;
    using RalviNia.Pda.Sidekick.Common;
    using RalviNia.Pda.Sidekick.Common.TransferObjects;
    using RalviNia.Pda.Sidekick.Core.BL;

    public class TaskListAdapter : BaseAdapter<TaskInformationDTO>
    {
        #region Properties

        protected Activity Context { get; set; }

        protected IList<TaskInformationDTO> Tasks { get; set; }

        #endregion

        #region Constructors and Destructors

        public TaskListAdapter(Activity context, IList<TaskInformationDTO> tasks)
        {
            Context = context;
            Tasks = tasks;
        }

        #endregion

        #region Public Methods and Operators

        public override int Count
        {
            get
            {
                return Tasks.Count;
            }
        }

        public override TaskInformationDTO this[int position]
        {
            get
            {
                return Tasks[position];
            }
        }

        public override long GetItemId(int position)
        {
            // TaskId becomes the row id.
            return Tasks[position].TaskId;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = Tasks[position];

            var view = convertView;
            TaskListItemViewHolder viewHolder;
            if (view == null)
            {
                // Only a newly inflated row gets a new holder; the else branch expects the holder
                // already stored in a recycled row's Tag.
                view = Context.LayoutInflater.Inflate(Resource.Layout.TaskListItem, parent, false);
                viewHolder = new TaskListItemViewHolder(view);
                view.Tag = viewHolder;
            }
            else
            {
                viewHolder = (TaskListItemViewHolder)view.Tag;
            }

            viewHolder.TaskTypeName.SetText(item.Type, TextView.BufferType.Normal);

            // Null or empty instructions are replaced by a fixed placeholder, so the field is not
            // left blank.
            viewHolder.TaskInstructions.Text = string.IsNullOrEmpty(item.Instructions) ? "No instructions for this task." : item.Instructions;
            viewHolder.TaskAdditionalInformation.Text = item.AdditionalInformation;
            viewHolder.TaskTypeImage.SetImageResource(GetTaskTypeResource(item.TypeId));
            viewHolder.TaskStatusImage.SetImageResource(GetTaskStatusResource(item));
            // The camera icon and the count appear only when PhotoCount is above zero. A count of
            // 0 hides both; a count of 2 shows both, with the text "2".
            viewHolder.CameraImage.Visibility = item.PhotoCount > 0 ? ViewStates.Visible : ViewStates.Gone;
            viewHolder.PhotoCount.Visibility = item.PhotoCount > 0 ? ViewStates.Visible : ViewStates.Gone;
            // Additional information is hidden when it is null or empty, rather than left as an
            // empty line.
            viewHolder.TaskAdditionalInformation.Visibility = string.IsNullOrEmpty(item.AdditionalInformation) ? ViewStates.Gone : ViewStates.Visible;
            viewHolder.PhotoCount.SetText(item.PhotoCount.ToString(), TextView.BufferType.Normal);
            viewHolder.SlaLayout.SetBackgroundResource(ColourManager.ServiceLevelResource(TaskBL.CurrentServiceLevel(item)));
            return view;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Maps each listed TaskBL.TaskType to its drawable; any type id not listed falls back to
        /// task_21.
        /// </summary>
        private static int GetTaskTypeResource(int taskTypeId)
        {
            switch (taskTypeId)
            {
                case (int)TaskBL.TaskType.Maintenance:
                    return Resource.Drawable.task_24;
                case (int)TaskBL.TaskType.PatTest:
                    return Resource.Drawable.task_26;
                case (int)TaskBL.TaskType.Refurbishment:
                    return Resource.Drawable.task_29;
                case (int)TaskBL.TaskType.Installation:
                    return Resource.Drawable.task_23;
                case (int)TaskBL.TaskType.Repair:
                    return Resource.Drawable.task_30;
                case (int)TaskBL.TaskType.TakePhotos:
                    return Resource.Drawable.task_27;
                case (int)TaskBL.TaskType.PatSurvey:
                    return Resource.Drawable.task_25;
                case (int)TaskBL.TaskType.DeliverItems:
                    return Resource.Drawable.task_22;
                case (int)TaskBL.TaskType.Signature:
                    return Resource.Drawable.task_31;
                case (int)TaskBL.TaskType.Branding:
                    return Resource.Drawable.task_20;
                case (int)TaskBL.TaskType.StoreDev:
                    return Resource.Drawable.task_32;
                case (int)TaskBL.TaskType.Questionnaire:
                    return Resource.Drawable.task_28;
                case (int)TaskBL.TaskType.Uplift:
                    return Resource.Drawable.task_33;
                case (int)TaskBL.TaskType.JobAbort:
                    return Resource.Drawable.task_19;
                default:
                    return Resource.Drawable.task_21;
            }
        }

        /// <summary>
        /// The checks run in a fixed order, so suspended wins over completed and completed over
        /// aborted. For example, a task flagged both completed and aborted shows the completed
        /// icon. With no flag set, the blank icon replaces any icon left on a recycled row.
        /// </summary>
        private static int GetTaskStatusResource(TaskInformationDTO task)
        {
            if (task.Suspended)
            {
                return Resource.Drawable.suspended;
            }

            if (task.Completed)
            {
                return Resource.Drawable.completed;
            }

            if (task.Aborted)
            {
                return Resource.Drawable.aborted;
            }

            return Resource.Drawable.ic_blank;
        }

        #endregion
    }
}
