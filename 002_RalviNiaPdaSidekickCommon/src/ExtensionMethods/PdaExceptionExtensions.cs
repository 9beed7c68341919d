/*
 * Detects a repeated exception record. Every identifying field must match, with Data compared
 * element by element in order, and the prior TimeStamp must be no earlier than the given seconds
 * before the new one.
 */
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using System.Linq;

namespace RalviNia.Pda.Sidekick.Common.ExtensionMethods
{
    public static class PdaExceptionExtensions
    {
        public static bool RaisedInRecentPast(this ExceptionDTO exception, ExceptionDTO priorException, int seconds)
        {
            var same =
                priorException.ExceptionType == exception.ExceptionType &&
                priorException.Message == exception.Message &&
                priorException.StackTrace == exception.StackTrace &&
                priorException.Source == exception.Source &&
                priorException.Username == exception.Username &&
                priorException.Version == exception.Version &&
                priorException.Data.SequenceEqual(exception.Data);

            // With seconds 30, a new record at t=100s and a prior one at t=75s, 75 >= 70 gives
            // true. A prior stamped later than the new record also passes.
            return same && priorException.TimeStamp >= exception.TimeStamp.AddSeconds(-seconds);
        }
    }
}
