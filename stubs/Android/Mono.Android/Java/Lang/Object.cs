// Stand-in for Mono.Android's Java.Lang: the base object of every platform class (disposable,
// and made implicitly from an int, kept as its value, which ToString gives back), and the
// Java string/char-sequence that pager titles are built from.
using System;
using Android.Runtime;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        private readonly object value;

        public Object() { }

        protected Object(IntPtr handle, JniHandleOwnership transfer) { }

        private Object(object value) { this.value = value; }

        public static implicit operator Object(int value) => new Object(value);

        public void Dispose() => Dispose(true);

        protected virtual void Dispose(bool disposing) { }

        public override string ToString() => value?.ToString() ?? base.ToString();
    }

    public interface ICharSequence
    {
    }

    public sealed class String : Object, ICharSequence
    {
        private readonly string value;

        public String(string value) { this.value = value ?? string.Empty; }

        public override string ToString() => value;
    }
}
