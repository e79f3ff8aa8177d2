// Stand-in for the game's entity states: the state types that src/ names.
using System;
using UnityEngine;

namespace EntityStates
{
    public enum InterruptPriority { Pain }

    public class EntityState { }

    public struct SerializableEntityStateType
    {
        public SerializableEntityStateType(Type stateType) => this.stateType = stateType;

        public Type stateType { get; }
    }

    public class ShockState : EntityState
    {
        public float shockDuration;
    }
}

namespace EntityStates.CaptainSupplyDrop
{
    public class ShockZoneMainState : EntityState
    {
        public static GameObject shockEffectPrefab;
    }
}
