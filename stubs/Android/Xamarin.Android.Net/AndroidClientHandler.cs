// Stand-in for Xamarin.Android.Net.AndroidClientHandler, the platform's HTTP handler:
// a plain HttpClientHandler on this machine.
using System.Net.Http;

namespace Xamarin.Android.Net
{
    public class AndroidClientHandler : HttpClientHandler
    {
    }
}
