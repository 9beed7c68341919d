// Stand-in for Mono.Android's Android.Resource: the platform's own ids and layouts
// (@android:id/…, @android:layout/…), with the platform's values.
namespace Android
{
    public sealed class Resource
    {
        public sealed class Id
        {
            public const int Empty = 0x01020004;
            public const int Home = 0x0102002c;
            public const int List = 0x0102000a;
            public const int Text1 = 0x01020014;
        }

        public sealed class Layout
        {
            public const int SimpleListItemMultipleChoice = 0x01090010;
            public const int SimpleSpinnerDropDownItem = 0x01090009;
            public const int SimpleSpinnerItem = 0x01090008;
        }
    }
}
