/*
 * Presents a tree of drop-down answers as a chain of spinners, one per level, where picking an
 * entry that has children appends a spinner for those children. Each level sits in a vertical
 * LinearLayout tagged with the parent answer id (0 for the top level). The spinner inside carries
 * the same tag, so tags link the views to the answer tree. A spinner position indexes the list
 * from GetDropDownAnswersForSpinner, whose slot 0 is a "Please select..." placeholder. To replay a
 * saved or assigned selection, CreateSpinner selects the first stored entry, and each ItemSelected
 * event reads the next entry from SelectedValues and builds the following spinner. DropDownTypeId
 * must be set before OnCreateView loads the answers.
 */
namespace RalviNia.Pda.Sidekick.Screens.Answers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Android.App;
    using Android.Content;
    using Android.OS;
    using Android.Runtime;
    using Android.Text;
    using Android.Util;
    using Android.Views;
    using Android.Widget;
    using Common;
    using Common.TransferObjects;
    using Core.BL;
    using global::SmartDropDownApplication.ExtensionMethods;
    using Newtonsoft.Json;

    [Activity(Label = "Drop Down Answer")]
    public class AnswerDropDown : AnswerFragmentBase
    {
        /// <summary>
        /// Every answer of the type in one flat list; ParentId links them into a tree, and null
        /// means the top level.
        /// </summary>
        private List<DropDownAnswerDTO> DropDownAnswers { get; set; }

        public int DropDownTypeId { get; set; }

        /// <summary>
        /// Pending path to restore, keyed by parent answer id (0 for the top level) with the chosen
        /// child id as value; Spinner_ItemSelected consumes it level by level and
        /// OnSaveInstanceState rebuilds it.
        /// </summary>
        private Dictionary<int, int> SelectedValues { get; set; }

        private LinearLayout MainLayout { get; set; }

        public override bool Enabled
        {
            get
            {
                // With no spinners yet, All returns true, so CreateSpinner enables the first
                // spinner and later spinners copy the state of the existing ones.
                return GetSpinners().All(v => v.Enabled);
            }

            set
            {
                GetSpinners().ForEach(v => v.Enabled = value);
            }
        }

        public override AnswerDTO Answer
        {
            get
            {
                // Get the last spinner and the drop down answer from this spinner.
                var lastSpinner = GetSpinners().LastOrDefault();
                if (lastSpinner == null)
                {
                    return base.Answer;
                }

                // The spinner tag is the parent answer id, which picks the list that the position
                // indexes into.
                var spinnerTag = int.Parse(lastSpinner.Tag.ToString());
                var dropDownAnswer = GetSpinnerAnswer(spinnerTag, lastSpinner.SelectedItemPosition);

                var answerDTO = base.Answer;
                // The placeholder has Id -1, so choosing it leaves DropDownAnswerIds null as set
                // by the base DTO.
                if (dropDownAnswer != null && dropDownAnswer.Id > 0)
                {
                    answerDTO.DropDownAnswerIds = new List<int> { dropDownAnswer.Id };
                }

                // Only the deepest spinner counts; with the placeholder selected the value is the
                // text "Please select...".
                answerDTO.Value = dropDownAnswer.Text;

                return answerDTO;
            }

            set
            {
                // With no stored selection only the top-level spinner, parent id 0, is shown.
                if (value == null || value.DropDownAnswerIds == null || !value.DropDownAnswerIds.Any())
                {
                    this.MainLayout.AddView(this.CreateSpinner(0));
                    return;
                }

                // Build up the list of DropDown Answer IDs to load (moving from the selected to the parent)
                var dropDownAnswer = DropDownAnswers.SingleOrDefault(dda => dda.Id == value.DropDownAnswerIds.First());
                // Walks up the tree; e.g. chosen C with parent B, B with parent A, and A at the
                // top adds {B:C}, {A:B}, {0:A}.
                while (dropDownAnswer != null)
                {
                    // Add throws on a repeated key, so this relies on SelectedValues starting
                    // empty, as OnCreateView leaves it.
                    SelectedValues.Add(dropDownAnswer.ParentId ?? 0, dropDownAnswer.Id);
                    dropDownAnswer = dropDownAnswer.ParentId == null ? null : DropDownAnswers.SingleOrDefault(dda => dda.Id == dropDownAnswer.ParentId.Value);
                }

                // Re-order the list by reversing it, then also reverse it back into the hashtable (order of select)
                SelectedValues = SelectedValues.Reverse().ToDictionary(kv => kv.Key, kv => kv.Value);

                // Reversed, the example reads {0:A}, {A:B}, {B:C}; only the top spinner is built
                // here with A selected, and its ItemSelected handler builds the A level with B
                // selected, and so on down.
                var layout = this.CreateSpinner(SelectedValues.First().Key, SelectedValues.First().Value);
                this.MainLayout.AddView(layout);
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The root must be a ScrollView holding a LinearLayout with id layoutMain; spinner
            // layouts are appended to that LinearLayout.
            var scrollView = inflater.Inflate(Resource.Layout.fragment_answer_dropdown, container, false) as ScrollView;
            if (scrollView == null)
            {
                throw new ApplicationException("scrollView could not be inflated or cast. Should never happen.");
            }

            this.MainLayout = scrollView.FindViewById<LinearLayout>(Resource.Id.layoutMain);
            if (MainLayout == null)
            {
                throw new ApplicationException("MainLayout could not be inflated or cast. Should never happen.");
            }

            // Set default values
            this.SelectedValues = new Dictionary<int, int>();

            // A saved type id replaces the one the caller set before creation; either way it must
            // be non-zero by the next check.
            if (savedInstanceState != null && savedInstanceState.ContainsKey("DropDownTypeId"))
            {
                this.DropDownTypeId = savedInstanceState.GetInt("DropDownTypeId", 0);
            }

            if (DropDownTypeId == 0)
            {
                throw new ApplicationException("DropDownTypeId has not been set. This should never happen.");
            }

            // Loaded once per view creation; all later lookups read this list.
            this.DropDownAnswers = QuestionnaireBL.FindAnswersByTypeId(this.DropDownTypeId, false);

            if (savedInstanceState != null && savedInstanceState.ContainsKey("SelectedValues"))
            {
                // The map saved by OnSaveInstanceState is in top-down order, so First is the
                // top-level spinner and the rest are replayed through Spinner_ItemSelected.
                this.SelectedValues = JsonConvert.DeserializeObject<Dictionary<int, int>>(savedInstanceState.GetString("SelectedValues"));

                if (this.SelectedValues.Any())
                {
                    // Create and add the (possibly) nested layouts
                    var newSpinner = this.SelectedValues.First();
                    var layout = this.CreateSpinner(newSpinner.Key, newSpinner.Value);
                    this.MainLayout.AddView(layout);
                }
            }

            // Without saved state no spinner exists yet; the Answer setter adds them.
            return scrollView;
        }

        protected override string AnswerValue
        {
            get
            {
                // Answer takes the value from the selected spinner entry instead, overwriting this
                // empty string.
                return string.Empty;
            }

            set
            {
            }
        }

        public override bool IsValidAnswer
        {
            get
            {
                var lastSpinner = GetSpinners().LastOrDefault();
                // Position 0 is the placeholder, so the answer is valid only when the deepest
                // spinner shows a real entry.
                return lastSpinner != null && lastSpinner.SelectedItemPosition != 0;
            }
        }

        public override void OnStart()
        {
            base.OnStart();

            // Make sure the keyboard is hidden while the spinners are shown
            var spinner = GetSpinners().FirstOrDefault();
            if (spinner != null)
            {
                HideKeyboard(spinner); 
            }
        }

        public override string EmptyValue
        {
            get
            {
                // Matches the placeholder text at position 0 of every spinner list.
                return "Please select...";
            }
        }

        private void Spinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // The tag is the parent id of the level whose selection changed.
            var parentTag = int.Parse((sender as Spinner).Tag.ToString());

            // Deeper levels depend on this choice, so they are dropped before the answer is
            // reported below.
            this.RemoveSubsequentSpinners(parentTag);

            //  Update answer given
            if (AnswerActivity != null)
            {
                AnswerActivity.AnswerChanged(Answer, IsValidAnswer);
            }

            // Nothing more to do for the "Please select..." entry
            if (e.Position == 0)
            {
                return;
            }

            // Get the DropDownAnswer that was selected:
            var selectedAnswer = GetSpinnerAnswer(parentTag, e.Position);

            // Create a new child spinner if it exists
            var childDropDowns = DropDownAnswers.Where(dda => dda.ParentId == selectedAnswer.Id);
            // A leaf answer ends the chain.
            if (!childDropDowns.Any())
            {
                return;
            }

            int? nextSelectedValue = null;
            // If the pending path has an entry for the chosen answer, that child is preselected in
            // the new spinner and the used entry is removed; e.g. with {0:A}, {A:B} pending and A
            // picked on the top spinner, B is preselected and key 0 is removed.
            if (SelectedValues.ContainsKey(selectedAnswer.Id))
            {
                nextSelectedValue = SelectedValues[selectedAnswer.Id];
                SelectedValues.Remove(parentTag);
            }
            else
            {
                // A choice off the pending path discards the rest of it, so later levels start at
                // the placeholder.
                SelectedValues.Clear();
            }

            var layout = this.CreateSpinner(selectedAnswer.Id, nextSelectedValue);
            this.MainLayout.AddView(layout);
        }

        private DropDownAnswerDTO GetSpinnerAnswer(int parentDropDownAnswerId, int position)
        {
            // Position indexes the placeholder-prefixed list, so position 0 returns the
            // placeholder and a position past the end returns null.
            return this.GetDropDownAnswersForSpinner(parentDropDownAnswerId).Skip(position).Take(1).SingleOrDefault();
        }

        /// <summary>
        /// Removes every tagged layout that follows the one tagged with dropDownAnswerId in view
        /// order; that layout and those before it stay, and if no tag matches nothing is removed.
        /// </summary>
        private void RemoveSubsequentSpinners(int dropDownAnswerId)
        {
            // Don't remove the first layout
            var layouts = MainLayout.Children().OfType<LinearLayout>().Where(ll => ll.Tag != null).ToList();

            var toRemove = new List<LinearLayout>();
            var Remove = false;
            foreach (var ll in layouts)
            {
                if (Remove)
                {
                    toRemove.Add(ll);
                }

                // The flag is set after the check above, so the matching layout itself is kept.
                if (int.Parse(ll.Tag.ToString()) == dropDownAnswerId)
                {
                    Remove = true;
                }
            }

            toRemove.ForEach(v => this.MainLayout.RemoveView(v));
        }

        /// <summary>
        /// Binds the spinner to the texts of its level's list; the returned list has the same
        /// order, so adapter positions and list indexes agree.
        /// </summary>
        private List<DropDownAnswerDTO> LoadSpinnerData(Spinner targetSpinner)
        {
            var dropDownAnswerDTOs = this.GetDropDownAnswersForSpinner(int.Parse(targetSpinner.Tag.ToString()));
            var values = dropDownAnswerDTOs.Select(dda => dda.Text).ToList();

            var adapter = new ArrayAdapter<string>(Activity, Android.Resource.Layout.SimpleSpinnerItem, values);
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);

            targetSpinner.Adapter = adapter;

            return dropDownAnswerDTOs;
        }

        private LinearLayout CreateSpinner(int parentDropDownAnswerId, int? selectedDropDownAnswerId = null)
        {
            // Wrap them in a linear layout for grouping
            var category = "Answer";
            // The level's label comes from the Category of its first answer and falls back to
            // "Answer" when there is none or it is empty.
            var firstAnswer = this.DropDownAnswers.FirstOrDefault(v => (v.ParentId ?? 0) == parentDropDownAnswerId);
            if (firstAnswer != null)
            {
                if (!string.IsNullOrEmpty(firstAnswer.Category))
                {
                    category = firstAnswer.Category;
                }
            }

            var layoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);

            // Layout and spinner both carry the parent id as tag; RemoveSubsequentSpinners and
            // GetSpinners match on the layout tag, the other methods read the spinner's.
            var layout = new LinearLayout(this.Activity)
            {
                Orientation = Orientation.Vertical,
                LayoutParameters = layoutParams,
                Tag = parentDropDownAnswerId
            };

            var categoryLayoutParams = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);

            // The label is shown only when some answer has a parent, that is, when the list is
            // actually nested.
            var textView = new TextView(Activity)
            {
                LayoutParameters = categoryLayoutParams,
                Text = category,
                Visibility = this.DropDownAnswers.Any(dda => dda.ParentId != null) ? ViewStates.Visible : ViewStates.Gone
            };

            var spinner = new Spinner(Activity)
            {
                LayoutParameters = categoryLayoutParams,
                Tag = parentDropDownAnswerId,
                Enabled = this.Enabled
            };

            layout.AddView(textView);
            layout.AddView(spinner);

            // Add the ItemSelected event listener so that the view knows what to do on answer change
            spinner.ItemSelected += this.Spinner_ItemSelected;

            // The handler is attached before the selection is set, so selecting the stored entry
            // can drive the building of the next level.
            var dropDownAnswerDTOs = LoadSpinnerData(spinner);
            if (selectedDropDownAnswerId != null)
            {
                // GetPositionForAnswer yields 0, the placeholder, when the id is not in this
                // level's list.
                var position = this.GetPositionForAnswer(dropDownAnswerDTOs, selectedDropDownAnswerId.Value);
                if (position != null)
                {
                    spinner.SetSelection(position.Value);
                }
            }

            return layout;
        }

        /// <summary>
        /// Returns the answers whose parent (null read as 0) equals the given id, ordered by Id,
        /// with a placeholder of Id -1 at index 0; e.g. children 7 and 3 give [placeholder, 3, 7].
        /// </summary>
        private List<DropDownAnswerDTO> GetDropDownAnswersForSpinner(int? selectedDropDownAnswerId)
        {
            var results = this.DropDownAnswers.OrderBy(dda => dda.Id).Where(dda => (dda.ParentId ?? 0) == selectedDropDownAnswerId).ToList();
            results.Insert(
                0,
                new DropDownAnswerDTO
                {
                    Id = -1,
                    Text = "Please select...",
                    ParentId = selectedDropDownAnswerId
                });

            return results;
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            outState.PutInt("DropDownTypeId", this.DropDownTypeId);

            // We need to save all the selected values so that we can rebuild in index order
            SelectedValues =
                this.GetSpinners().Select(
                    s => new
                    {
                        ParentDropDownAnswerId = int.Parse(s.Tag.ToString()),
                        SpinnerItemPosition = s.SelectedItemPosition
                    }
                    ).Select(
                        ll => new
                        {
                            ParentDropDownAnswerId = ll.ParentDropDownAnswerId,
                            SelectedValueIndex = this.GetSpinnerAnswer(ll.ParentDropDownAnswerId, ll.SpinnerItemPosition).Id
                        }
                    ).ToDictionary(ll => ll.ParentDropDownAnswerId, ll => ll.SelectedValueIndex);

            // Each spinner contributes parent id to selected answer id, with -1 for a placeholder;
            // the map is built in view order so OnCreateView can rebuild from the top down.
            outState.PutString("SelectedValues", JsonConvert.SerializeObject(SelectedValues, Formatting.Indented));
        }

        /// <summary>
        /// Sorting by Id keeps the placeholder (-1) first, matching GetDropDownAnswersForSpinner,
        /// so the index found is the spinner position; SingleOrDefault over ints returns 0 when the
        /// id is absent, so the result is never null.
        /// </summary>
        private int? GetPositionForAnswer(List<DropDownAnswerDTO> availableDropDownAnswers, int targetDropDownAnswerId)
        {
            var position =
                availableDropDownAnswers.OrderBy(dda => dda.Id)
                    .Select((dda, i) => new { dda, i })
                    .Where(dda => dda.dda.Id == targetDropDownAnswerId)
                    .Select(dda => dda.i)
                    .SingleOrDefault();
            return position;
        }

        private List<Spinner> GetSpinners()
        {
            // Collects the spinner from each tagged layout in view order; Single requires exactly
            // one spinner per tagged layout.
            return
                this.MainLayout.Children()
                .OfType<LinearLayout>()
                .Where(ll => ll.Tag != null)
                .Select((ll, i) => new { Spinner = ll.Children().OfType<Spinner>().Single(), Index = i })
                .OrderBy(s => s.Index)
                .Select(s => s.Spinner)
                .ToList();
        }
    }
}
