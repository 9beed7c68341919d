using System;

namespace RalviNia.Pda.Sidekick.Core.BL.Enums
{
    [Flags]
    public enum TargetOS
    {
        Android = 0,
        WindowsPhone = 1,
        iOS = 2
    }
}
