/*
 * Base type for item tiers; each concrete subclass is created and initialised in Awake before any
 * item.
 */
namespace ChaoticItemsMod
{
    public abstract class TierBase
    {
        public abstract void Init();
    }
}
