/*
 * Buff base type: Awake finds each concrete subclass by reflection, creates one instance and calls
 * its Init.
 */
namespace ChaoticItemsMod
{
    public abstract class BuffBase
    {
        public abstract void Init();
    }
}
