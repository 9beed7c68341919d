// Stand-in for Mono.Android's Android.Util: the attribute set of a view (the app's files import
// the namespace; no layout hands one over here).
namespace Android.Util
{
    public interface IAttributeSet
    {
    }
}
