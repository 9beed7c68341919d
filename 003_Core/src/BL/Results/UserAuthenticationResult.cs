/*
 * Carries an authentication outcome as a Result code, together with a UserDTO and a
 * FurtherInformation string set by whoever builds it.
 */
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using RalviNia.Pda.Sidekick.Core.BL.Enums;

namespace RalviNia.Pda.Sidekick.Core.BL.Results
{
    public class UserAuthenticationResult
    {
        public UserDTO User { get; set; }
        public string FurtherInformation { get; set; }
        public UserAuthenticationResults Result { get; set; }
    }
}
