/*
 * Defines an attribute that carries a short text abbreviation and can be placed on fields,
 * properties and enums.
 */
using System;

namespace RalviNia.Pda.Sidekick.Common.Attributes
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Enum)]
    public class AbbreviationAttribute : Attribute
    {
        public string Abbreviation;

        public AbbreviationAttribute(string abbreviation)
        {
            Abbreviation = abbreviation;
        }
    }
}
