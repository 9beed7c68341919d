/*
 * MissingUsername through UnknownIssue take values 1 to 5; Success is 0.
 */
namespace RalviNia.Pda.Sidekick.Core.BL.Enums
{
    public enum UserAuthenticationResults
    {
        Success,
        MissingUsername,
        MissingPassword,
        InvalidDetails,
        NoConnectionAvailable,
        UnknownIssue
    }
}
