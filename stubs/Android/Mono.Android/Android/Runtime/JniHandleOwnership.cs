// Stand-in for Mono.Android's Android.Runtime: how a Java handle is owned (kept for the
// constructors the app's [Application] class declares).
namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0
    }
}
