/*
 * Declares a nested enum with two system kinds: Booster and Cascade.
 */
namespace R744Booster
{
    internal class Enums
    {
        internal enum System
        {
            Booster,
            Cascade
        }
    }
}
