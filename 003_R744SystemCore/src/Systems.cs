/*
 * Exposes a static Booster accessor of System type whose getter returns null.
 */
namespace R744SystemCore
{
    public sealed class Systems
    {
        public static System Booster { get { return null; } }
    }
}
