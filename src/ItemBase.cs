/*
 * Base type for items. Subclasses implement Init to register themselves, and the virtual Unity
 * message methods are empty defaults meant to be overridden.
 */
using UnityEngine;
using RoR2;


namespace ChaoticItemsMod
{
    public abstract class ItemBase : MonoBehaviour
    {
        public abstract void Init();

        public virtual void Update()
        {

        }
        public virtual void FixedUpdate()
        {

        }

        public virtual void OnDestroy()
        {

        }

        public virtual void Start()
        {

        }
    }
}
