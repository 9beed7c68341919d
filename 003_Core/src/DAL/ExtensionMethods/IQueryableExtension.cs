/*
 * Filters a queryable source to rows whose selected value appears in a list of values. The list is
 * cut into blocks of at most 900, and one Where query runs per block. Results stream lazily: a
 * block's query runs only after the previous block's rows are used up. If two blocks contain
 * values that the same row matches, that row is yielded once per block.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Linq;
using System.Reflection;

namespace RalviNia.Pda.Sidekick.Core.DAL.ExtensionMethods
{
    public static class IQueryableExtension
    {
        public static IEnumerable<T> InRange<T, TValue>(this IQueryable<T> source, Expression<Func<T, TValue>> selector, IEnumerable<TValue> values)
        {
            // Picks the two-parameter generic Enumerable.Contains(source, value) rather than the
            // overload that takes a comparer, then closes it over TValue.
            var containsMethod = typeof(Enumerable).GetMethods(BindingFlags.Static | BindingFlags.Public)
                .FirstOrDefault(m => m.Name == nameof(Enumerable.Contains) && m.IsGenericMethodDefinition && m.GetParameters().Length == 2)
                ?.MakeGenericMethod(typeof(TValue));

            if (containsMethod == null)
                throw new InvalidOperationException($"Unable to locate {nameof(Enumerable.Contains)}");

            // An empty values sequence yields no blocks, so no query runs and nothing is returned.
            foreach (var block in values.GetBlocks(900))
            {
                var row = Expression.Parameter(typeof(T), "row");
                var selectorInvoke = Expression.Invoke(selector, row);
                // Typing the constant as TValue[] lets the built lambda read as row =>
                // block.Contains(selector(row)).
                var valuesConstant = Expression.Constant(block, typeof(TValue[]));
                var containsCall = Expression.Call(containsMethod, valuesConstant, selectorInvoke);
                var whereClause = Expression.Lambda<Func<T, bool>>(containsCall, row);

                foreach (var record in source.Where(whereClause))
                {
                    yield return record;
                }
            }
        }

        /// <summary>
        /// Splits a sequence into arrays of blockSize items with a shorter last block, e.g. 2000
        /// items at 900 give blocks of 900, 900 and 200.
        /// </summary>
        private static IEnumerable<T[]> GetBlocks<T>(this IEnumerable<T> source, int blockSize)
        {
            var nextBlock = new List<T>(blockSize);
            foreach (var item in source)
            {
                nextBlock.Add(item);
                if (nextBlock.Count == blockSize)
                {
                    // ToArray copies the items, so clearing the reused list does not alter a block
                    // already yielded.
                    yield return nextBlock.ToArray();
                    nextBlock.Clear();
                }
            }
            if (nextBlock.Count > 0)
            {
                yield return nextBlock.ToArray();
            }
        }
    }
}
