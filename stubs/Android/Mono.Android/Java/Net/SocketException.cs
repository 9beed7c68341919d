// Stand-in for Mono.Android's Java.Net exceptions, which Common's web calls catch.
namespace Java.Net
{
    public class SocketException : Java.IO.IOException
    {
    }

    public class UnknownHostException : Java.IO.IOException
    {
    }
}
