// Namespace of Common's utilities; it holds no types.
namespace RalviNia.Pda.Sidekick.Common.Utilities
{
}
