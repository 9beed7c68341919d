// Stand-in for Mono.Android's Android.Views.Animations (its namespace imported by the app's
// files): view animations, none run here.
namespace Android.Views.Animations
{
    public abstract class Animation : Java.Lang.Object
    {
    }
}
