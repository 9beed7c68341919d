using System;

namespace RalviNia.Pda.Sidekick.Core.DAL.Common
{
    /// <summary>
    /// DTO for returning a single Int32 value
    /// </summary>
    public class SingleValue
    {
        /// <summary>DTO for returning a single Int32 value</summary>
        public Int32 Value { get; set; }
    }

    /// <summary>
    /// DTO for returning a single generic value
    /// </summary>
    public class SingleGenericValue<T>
    {
        /// <summary>DTO for returning a single generic value</summary>
        public T Value { get; set; }
    }

    /// <summary>DTO for returning a key and value</summary>
    public class PairValue<TK, TV>
    {
        /// <summary>Key of the pair</summary>
        public TK Key { get; set; }

        /// <summary>Value of the pair</summary>
        public TV Value { get; set; }
    }

    class SingleDateValue
    {
    }
}
