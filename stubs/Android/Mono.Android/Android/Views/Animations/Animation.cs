// Stand-in for Mono.Android's Android.Views.Animations: view animations (none run here).
namespace Android.Views.Animations
{
    public abstract class Animation : Java.Lang.Object
    {
    }
}
