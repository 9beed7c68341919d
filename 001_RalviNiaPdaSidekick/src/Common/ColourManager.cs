/*
 * Maps a service level result to the Android colour resource id for red, amber or green, so a view
 * can be tinted by its level. Any other value, including none, gets the none colour.
 */
using RalviNia.Pda.Sidekick.Core.BL.Enums;

namespace RalviNia.Pda.Sidekick.Common
{
    public static class ColourManager
    {
        /// <summary>
        /// The colour resource that shows a service level (red, amber, green, or none).
        /// </summary>
        public static int ServiceLevelResource(ServiceLevelResult serviceLevel)
        {
            switch (serviceLevel)
            {
                case ServiceLevelResult.Red:
                    return Resource.Color.service_level_red;
                case ServiceLevelResult.Amber:
                    return Resource.Color.service_level_amber;
                case ServiceLevelResult.Green:
                    return Resource.Color.service_level_green;
                default:
                    return Resource.Color.service_level_none;
            }
        }
    }
}
