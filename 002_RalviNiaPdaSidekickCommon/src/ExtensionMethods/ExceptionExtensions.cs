/*
 * Classifies an exception as a connectivity failure by trimming and lowercasing its message and
 * comparing it exactly against a fixed list. Any other message returns false, even one that only
 * contains a listed phrase.
 */
using System;

namespace RalviNia.Pda.Sidekick.Common.ExtensionMethods
{
    public static class ExceptionExtensions
    {
        public static bool IsConnectivityIssue(this Exception ex)
        {
            switch (ex.Message.Trim().ToLower())
            {
                case "unable to resolve host \"scalar.service.example\": no address associated with hostname":
                case "software caused connection abort":
                case "connection timed out":
                case "an error occurred while sending the request":
                case "400 (bad request)":
                    return true;
                default:
                    return false;
            }
        }
    }
}
