/*
 * Bit flags naming target mobile platforms, combinable with bitwise OR.
 */
using System;

namespace RalviNia.Pda.Sidekick.Core.BL.Enums
{
    [Flags]
    public enum TargetOS
    {
        Android = 1,
        WindowsPhone = 2,
        iOS = 4
    }
}
