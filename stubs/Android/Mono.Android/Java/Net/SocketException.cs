// Stand-in for Mono.Android's Java.Net exceptions, raised by the platform's HTTP handler.
namespace Java.Net
{
    public class SocketException : Java.IO.IOException
    {
        public SocketException() { }

        public SocketException(string message) : base(message) { }
    }

    public class UnknownHostException : Java.IO.IOException
    {
        public UnknownHostException() { }

        public UnknownHostException(string message) : base(message) { }
    }
}
