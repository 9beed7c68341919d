/*
 * Pages through image files, one GalleryItem fragment per file id. The ids come from TaskBL for a
 * job, a task or a question, depending on the mode. Populate sets the mode and ids and loads the
 * list, and Refresh and NotifyDataSetChanged reload it from TaskBL. Until a load happens the list
 * is null and Count reports 0, so the pager shows no pages.
 */
namespace RalviNia.Pda.Sidekick.Adapters
{
    using System.Collections.Generic;
    using System.Linq;

    using Android.Support.V4.App;
    using Android.OS;

    using Core.BL;

    using Screens.Fragments;

    public class GallaryAdapter : FragmentStatePagerAdapter
    {
        #region Constructors and Destructors

        public GallaryAdapter(FragmentManager fm)
            : base(fm)
        {
        }

        /// <summary>
        /// Only stores the mode and ids. The file list stays unloaded until Populate, Refresh or
        /// NotifyDataSetChanged runs.
        /// </summary>
        public GallaryAdapter(FragmentManager fm, Mode mode, int associatedId, int questionId = 0)
            : this(fm)
        {
            AdapterMode = mode;
            AssociatedId = associatedId;
            QuestionId = questionId;
        }

        #endregion

        #region Properties

        private List<int> TaskFileIds { get; set; }

        private Mode AdapterMode { get; set; }

        private int AssociatedId { get; set; }

        private int QuestionId { get; set; }
        #endregion

        #region Override Methods

        public override Fragment GetItem(int position)
        {
            var gallery = new GalleryItem { Arguments = new Bundle() };
            // The fragment receives only the file id, under the "TaskFileId" key.
            gallery.Arguments.PutInt("TaskFileId", TaskFileIds[position]);
            return gallery;
        }

        public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
        {
            // Every page gets an empty title.
            return new Java.Lang.String(string.Empty);
        }

        public override int Count => TaskFileIds?.Count ?? 0;

        #endregion

        #region Methods

        public void Populate(Mode mode, int associatedId, int questionId = 0)
        {
            AdapterMode = mode;
            AssociatedId = associatedId;
            QuestionId = questionId;
            RefreshTaskFileIds();
        }

        public void Refresh()
        {
            RefreshTaskFileIds();
        }

        public long GetItemId(int position)
        {
            // The file id itself serves as the item id, or 0 when the list is empty.
            return TaskFileIds.Count > 0 ? TaskFileIds[position] : 0;
        }

        public override void NotifyDataSetChanged()
        {
            // The list is reloaded before the base notification so that the pager reads the new
            // Count and items.
            RefreshTaskFileIds();
            base.NotifyDataSetChanged();
        }

        private void RefreshTaskFileIds()
        {
            switch (AdapterMode)
            {
                case Mode.Job:
                    TaskFileIds = TaskBL.FindTaskFileIdsByJobId(AssociatedId, TaskBL.TaskFileType.Image);
                    break;

                case Mode.Task:
                    TaskFileIds = TaskBL.FindTaskFileIdsByTaskId(AssociatedId, (int)TaskBL.TaskFileType.Image);
                    break;

                case Mode.Question:
                    // Question mode filters by both the associated id and the question id, then
                    // keeps only the file ids.
                    TaskFileIds = TaskBL.FindTaskFilesByQuestionId(AssociatedId, QuestionId, TaskBL.TaskFileType.Image)
                                        .Select(tf => tf.Id).ToList();
                    break;
            }
        }
        #endregion

        public enum Mode
        {
            Job,

            Task,

            Question
        }
    }
}
