using System.Collections.Generic;
using Android.Views;

namespace SmartDropDownApplication.ExtensionMethods
{
    public static class ViewGroupExtensions
    {
        /// <summary>
        /// The direct child views of a view group, in layout order.
        /// </summary>
        public static IEnumerable<View> Children(this ViewGroup viewGroup)
        {
            // ChildCount is read on every pass, so adding or removing children while enumerating
            // changes which views come back.
            for (var i = 0; i < viewGroup.ChildCount; i++)
            {
                yield return viewGroup.GetChildAt(i);
            }
        }
    }
}
