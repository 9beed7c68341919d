// What a person does with the device, for the device console (stubs/Device) and tests: find
// views by their id name, type, click, pick list items, select spinner items, check, choose
// an options-menu item, press dialog buttons, go back, hand in a scanned barcode or a photo,
// wait for background work, and read the screen as text.
//
// A view is named by its id name ("btnLogin", "android:list"), by its type ("Spinner", the
// first one) or by its type and index ("Spinner#1", counting views of that type on screen).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Telephony;
using Android.Views;
using Android.Webkit;
using Android.Widget;

namespace Android.Emulator
{
    public static partial class Device
    {
        private static int toastsShown;
        private static int crashesShown;

        #region State

        // Exceptions the app let escape on the main thread (on a phone, a crash).
        public static IReadOnlyList<Exception> Errors
        {
            get { lock (Crashes) return Crashes.ToList(); }
        }

        public static IReadOnlyDictionary<int, string> NotificationTexts
        {
            get { lock (Posted) return Posted.ToDictionary(n => n.Key, n => n.Value.ToString()); }
        }

        public static View FindView(string name) => Run(() => Find(name, false));

        public static string IdName(int id) => Resources.NameOf(id);

        #endregion

        #region Actions

        public static void Type(string name, string text) => Act(() =>
        {
            var view = Find(name, true);
            switch (view)
            {
                case TextView textView:
                    return () => textView.Text = text;
                case DatePicker picker:
                    var date = DateTime.ParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                    // Android's DatePicker counts months from 0, so a text with month 03 is passed
                    // in as month 2.
                    return () => picker.UpdateDate(date.Year, date.Month - 1, date.Day);
                case TimePicker picker:
                    var time = DateTime.ParseExact(text, "HH:mm", CultureInfo.InvariantCulture);
                    return () =>
                    {
                        picker.Hour = time.Hour;
                        picker.Minute = time.Minute;
                    };
                default:
                    throw new InvalidOperationException(name + " is a " + view.GetType().Name + ", not a text field.");
            }
        });

        public static void Click(string name) => Act(() =>
        {
            var view = Find(name, true);
            return () => view.PerformClick();
        });

        public static void Check(string name) => Act(() =>
        {
            var button = Find(name, true) as CompoundButton ?? throw new InvalidOperationException(name + " cannot be checked.");
            return () => button.PerformClick();
        });

        // A tap on a list item (position counts header rows), or a swipe to a pager's page.
        public static void Item(string name, int position) => Act(() =>
        {
            switch (Find(name, true))
            {
                case ListView list:
                    if (!list.IsItemEnabled(position)) throw new InvalidOperationException(name + " has no item " + position + " that can be tapped.");
                    var item = list.ItemViews[position];
                    return () => list.PerformItemClick(item, position, list.ItemId(position));
                case ViewPager pager:
                    if (pager.Adapter == null || position < 0 || position >= pager.Adapter.Count) throw new InvalidOperationException(name + " has no page " + position + ".");
                    return () => pager.SetCurrentItem(position, true);
                default:
                    throw new InvalidOperationException(name + " has no items.");
            }
        });

        public static void Select(string name, int position) => Act(() =>
        {
            var spinner = Find(name, true) as Spinner ?? throw new InvalidOperationException(name + " is not a spinner.");
            if (position < 0 || position >= spinner.Count) throw new InvalidOperationException(name + " has no item " + position + ".");
            return () => spinner.SetSelection(position);
        });

        // A finger drawn across the view, from near its top left corner to near its bottom right one.
        public static void Stroke(string name) => Act(() =>
        {
            var view = Find(name, true);
            return () =>
            {
                view.DispatchTouch(new MotionEvent(MotionEventActions.Down, view.Width / 4f, view.Height / 4f));
                for (var i = 1; i <= 4; i++)
                    view.DispatchTouch(new MotionEvent(MotionEventActions.Move, view.Width * (1 + i / 2f) / 4f, view.Height * (1 + i / 2f) / 4f));
                view.DispatchTouch(new MotionEvent(MotionEventActions.Up, view.Width * 3 / 4f, view.Height * 3 / 4f));
            };
        });

        // An options-menu item by id name; "home" is the action bar's home (up) button.
        public static void Menu(string name) => Act(() =>
        {
            var top = Top ?? throw new InvalidOperationException("No activity is on screen.");
            if (ShownDialogs.Any()) throw new InvalidOperationException("A dialog is open.");
            if (name == "home" || name == "android:home")
            {
                if (!top.ActionBar.HomeAsUp && !top.ActionBar.HomeEnabled) throw new InvalidOperationException("The action bar has no home button.");
                var home = new Views.MenuItem(Android.Resource.Id.Home, "home");
                return () => top.OnMenuItemSelected(0, home);
            }
            var menu = top.MenuInvalid || top.OptionsMenu == null ? top.BuildOptionsMenu() : top.OptionsMenu;
            var item = Enumerable.Range(0, menu.Size()).Select(menu.GetItem).FirstOrDefault(i => IdName(i.ItemId) == name)
                ?? throw new InvalidOperationException("The options menu has no item " + name + ".");
            if (!item.IsVisible) throw new InvalidOperationException("The menu item " + name + " is not available.");
            return () => top.OnMenuItemSelected(0, item);
        });

        // A dialog button: "positive", "negative", "neutral", or the index of one of its list items.
        public static void Button(string which) => Act(() =>
        {
            var dialog = ShownDialogs.LastOrDefault() as AlertDialog ?? throw new InvalidOperationException("No dialog with buttons is open.");
            if (int.TryParse(which, out var index)) return () => dialog.PressItem(index);
            if (!Enum.TryParse<DialogButtonType>(which, true, out var button)) throw new InvalidOperationException("Unknown button " + which + ".");
            if (!dialog.Buttons.ContainsKey(button)) throw new InvalidOperationException("The dialog has no " + which + " button.");
            return () => dialog.PressButton(button);
        });

        public static void Back() => Act(() =>
        {
            var dialog = ShownDialogs.LastOrDefault();
            if (dialog != null) return () => { if (dialog.Cancelable) dialog.Cancel(); };
            var top = Top ?? throw new InvalidOperationException("No activity is on screen.");
            var drawer = Walk(top.Decor).OfType<DrawerLayout>().FirstOrDefault(d => d.FirstDrawer != null && d.IsDrawerOpen(d.FirstDrawer));
            if (drawer != null) return () => drawer.CloseDrawer(drawer.FirstDrawer);
            return top.OnBackPressed;
        });

        // The barcode the open scanner reads.
        public static void Scan(string text) => Act(() =>
        {
            var scanner = Top as ZXing.Mobile.ZxingActivity ?? throw new InvalidOperationException("The barcode scanner is not open.");
            return () => scanner.Scanned(text);
        });

        // The picture the open camera takes (or the gallery picker picks).
        public static void Photo(string file) => Act(() =>
        {
            if (!System.IO.File.Exists(file)) throw new InvalidOperationException("No such file: " + file);
            switch (Top)
            {
                case Xamarin.Media.MediaPickerActivity camera: return () => camera.TakePhoto(file);
                case ExternalActivity picker when picker.IsPicker: return () => picker.Pick(file);
                default: throw new InvalidOperationException("Neither the camera nor a picture picker is open.");
            }
        });

        // Opens a posted notification (as a tap on it would).
        public static void OpenNotification(int id) => Act(() =>
        {
            Notification notification;
            lock (Posted)
                if (!Posted.TryGetValue(id, out notification)) throw new InvalidOperationException("No notification " + id + ".");
            return () =>
            {
                if (notification.AutoCancel) CancelNotification(id);
                notification.ContentIntent?.Send();
            };
        });

        // Fires every alarm set with the AlarmManager now, as if its time had come.
        public static void FireAlarms() => Act(() => Alarms.FireAll);

        public static void SetLocation(double latitude, double longitude, float accuracy = 10) => Act(() => () => Locations.SetLocation(latitude, longitude, accuracy));

        public static void SetCallState(CallState state, string number = null) => Act(() => () => Telephony.SetCallState(state, number));

        // Checks the action (on the main thread; a mistake is thrown back to the caller), then runs
        // what it returns as the app's own work: what the app throws is kept as a crash, as on a phone.
        private static void Act(Func<Action> prepare)
        {
            if (looper == null) throw new InvalidOperationException("The device has not been started.");
            Run(() =>
            {
                var action = prepare();
                try { action(); }
                catch (Exception e) { ReportCrash(e); }
            });
        }

        #endregion

        #region Finding views

        // Views on screen, in order: the open dialog's, else the activity's; a pager shows its current page.
        private static IEnumerable<View> ScreenViews()
        {
            var dialog = ShownDialogs.LastOrDefault();
            if (dialog != null) return Walk(dialog.Decor);
            return Top == null ? Enumerable.Empty<View>() : Walk(Top.Decor);
        }

        private static IEnumerable<View> Walk(View view)
        {
            yield return view;
            var children = view is ViewPager pager ? view.ChildViews.Where(c => c == pager.CurrentPageView) : view.ChildViews;
            foreach (var child in children.ToList())
                foreach (var descendant in Walk(child))
                    yield return descendant;
        }

        private static View Find(string name, bool toAct)
        {
            var views = ScreenViews().ToList();
            var view = views.FirstOrDefault(v => v.Id != 0 && (IdName(v.Id) == name || ViewName(v) == name));
            if (view == null)
            {
                var hash = name.IndexOf('#');
                var typeName = hash < 0 ? name : name.Substring(0, hash);
                var index = hash < 0 ? 0 : int.Parse(name.Substring(hash + 1));
                view = views.Where(v => v.GetType().Name == typeName).ElementAtOrDefault(index);
            }
            if (view == null) throw new InvalidOperationException("No view " + name + " on screen" + (ShownDialogs.Any() ? " (a dialog is open)." : "."));
            if (toAct && !IsShown(view)) throw new InvalidOperationException(name + " is not visible.");
            if (toAct && !view.Enabled) throw new InvalidOperationException(name + " is disabled.");
            return view;
        }

        // A view's id name; platform ids (@android:id/…) read "android:name".
        private static string ViewName(View view) => (view.Id >> 24 == 0x01 ? "android:" : "") + IdName(view.Id);

        private static bool IsShown(View view)
        {
            for (var v = view; v != null; v = v.Parent as View)
                if (v.Visibility != ViewStates.Visible) return false;
            return true;
        }

        #endregion

        #region Screen

        // The screen as text: the activity, its menu, every view with an id (and every unnamed
        // field, button, list, spinner and pager), list and pager items, the open dialog with its
        // buttons, and the toasts, notifications and crashes since the last look.
        public static string Screen() => Run(() =>
        {
            var sb = new StringBuilder();
            var top = Top;
            if (top == null) sb.AppendLine("(app closed)");
            else
            {
                sb.AppendLine("activity " + top.GetType().Name + " \"" + (top.ActionBar.Title ?? top.Title) + "\"");
                var menu = top.OptionsMenu;
                var items = new List<string>();
                if (top.ActionBar.HomeAsUp || top.ActionBar.HomeEnabled) items.Add("home");
                if (menu != null)
                    items.AddRange(Enumerable.Range(0, menu.Size()).Select(menu.GetItem).Where(i => i.IsVisible).Select(i => IdName(i.ItemId) + " \"" + i.TitleFormatted + "\""));
                if (items.Any()) sb.AppendLine("menu: " + string.Join(", ", items));
                Describe(sb, Walk(top.Decor).ToList(), "  ");
                foreach (var dialog in ShownDialogs) DescribeDialog(sb, dialog);
            }
            lock (ToastTexts)
            {
                foreach (var toast in ToastTexts.Skip(toastsShown)) sb.AppendLine("toast \"" + toast + "\"");
                toastsShown = ToastTexts.Count;
            }
            lock (Posted)
                foreach (var n in Posted) sb.AppendLine("notification " + n.Key + " \"" + n.Value + "\"");
            lock (Crashes)
            {
                foreach (var e in Crashes.Skip(crashesShown)) sb.AppendLine("crash " + e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
                crashesShown = Crashes.Count;
            }
            return sb.ToString();
        });

        private static void DescribeDialog(StringBuilder sb, Dialog dialog)
        {
            sb.AppendLine("dialog " + dialog.GetType().Name + " \"" + dialog.Title + "\"" + (dialog.Cancelable ? "" : " (not cancelable)"));
            if (dialog is AlertDialog alert)
            {
                if (!string.IsNullOrEmpty(alert.Message)) sb.AppendLine("  message \"" + alert.Message + "\"");
                if (alert is ProgressDialog progress && !progress.Indeterminate) sb.AppendLine("  progress " + progress.Progress + "/" + progress.Max);
                for (var i = 0; alert.Items != null && i < alert.Items.Length; i++)
                {
                    var mark = alert.Choice == AlertDialog.ChoiceMode.Multiple ? (alert.CheckedItems[i] ? "[x] " : "[ ] ")
                        : alert.Choice == AlertDialog.ChoiceMode.Single ? (alert.CheckedItem == i ? "(x) " : "( ) ") : "";
                    sb.AppendLine("  item " + i + " " + mark + "\"" + alert.Items[i] + "\"");
                }
                var buttons = alert.Buttons.OrderByDescending(b => (int)b.Key).Select(b => b.Key.ToString().ToLowerInvariant() + " \"" + b.Value.Text + "\"");
                if (alert.Buttons.Any()) sb.AppendLine("  buttons: " + string.Join(", ", buttons));
            }
            var buttonViews = (dialog as AlertDialog)?.ButtonViews.ToList() ?? new List<Widget.Button>();
            Describe(sb, Walk(dialog.Decor).Where(v => !buttonViews.Contains(v)).ToList(), "  ");
        }

        private static void Describe(StringBuilder sb, List<View> views, string indent)
        {
            var counts = new Dictionary<string, int>();
            foreach (var view in views)
            {
                var typeName = view.GetType().Name;
                counts[typeName] = counts.TryGetValue(typeName, out var n) ? n + 1 : 1;
                var named = view.Id != 0 && IdName(view.Id) != null;
                if (!named && !(view is EditText || view is Widget.Button || view is AdapterView || view is ViewPager || view is DatePicker || view is TimePicker)) continue;
                var name = named ? ViewName(view) : typeName + "#" + (counts[typeName] - 1);
                sb.Append(indent).Append(name).Append(' ').Append(typeName).Append(State(view));
                sb.AppendLine();
                switch (view)
                {
                    case ListView list:
                        for (var i = 0; i < list.ItemViews.Count; i++)
                            sb.Append(indent).Append("  [").Append(i).Append("] ").AppendLine(Texts(list.ItemViews[i]));
                        break;
                    case Spinner spinner:
                        for (var i = 0; i < spinner.Count; i++)
                            sb.Append(indent).Append("  [").Append(i).Append("] ").Append(i == spinner.SelectedItemPosition ? "(x) " : "").AppendLine(Texts(spinner.DropDownView(i)));
                        break;
                }
            }
        }

        private static string State(View view)
        {
            var parts = new List<string>();
            switch (view)
            {
                case TextView text:
                    parts.Add("\"" + text.Text + "\"");
                    if (text is CompoundButton button && button.Checked) parts.Add("checked");
                    if (text is CheckedTextView checkedText && checkedText.Checked) parts.Add("checked");
                    break;
                case ImageView image when image.Drawable != null:
                    parts.Add("image " + image.Drawable);
                    break;
                case ListView list:
                    parts.Add(list.ItemViews.Count + " items");
                    break;
                case ViewPager pager when pager.Adapter != null:
                    var titles = Enumerable.Range(0, pager.Adapter.Count).Select(i => "\"" + pager.Adapter.GetPageTitleFormatted(i) + "\"");
                    parts.Add("page " + pager.CurrentItem + " of " + pager.Adapter.Count + ": " + string.Join(" ", titles));
                    break;
                case DrawerLayout drawer:
                    parts.Add(drawer.FirstDrawer != null && drawer.IsDrawerOpen(drawer.FirstDrawer) ? "drawer open" : "drawer closed");
                    break;
                case WebView web:
                    parts.Add("url " + web.Url);
                    break;
                case DatePicker date:
                    parts.Add(date.ToString());
                    break;
                case TimePicker time:
                    parts.Add(time.ToString());
                    break;
                case RadioGroup group when group.CheckedRadioButtonId != -1:
                    parts.Add("checked " + IdName(group.CheckedRadioButtonId));
                    break;
            }
            if (!view.Enabled) parts.Add("disabled");
            if (!IsShown(view)) parts.Add("hidden");
            return parts.Count == 0 ? "" : " " + string.Join(" ", parts);
        }

        // The texts a list row shows.
        private static string Texts(View item) =>
            string.Join(" | ", Walk(item).OfType<TextView>().Where(t => IsShown(t) && !string.IsNullOrEmpty(t.Text))
                .Select(t => (t is CompoundButton c && c.Checked) || (t is CheckedTextView ct && ct.Checked) ? "[x] " + t.Text : t.Text));

        #endregion
    }
}
