using UnityEngine;

namespace Utils.GameObjects
{
    public class GameObjectPoolItem : MonoBehaviour
    {
        private event ReturningToPool OnReturningToPool;
        /// <summary>
        /// called after Instantiating Prefab
        /// </summary>
        /// <param name="onReturned"></param>
        public void Init(ReturningToPool onReturned)
        {
            // Subscribed with +=, so calling Init twice with the same pool returns the item twice
            // per call.
            OnReturningToPool += onReturned;
        }

        /// <summary>
        /// Return item object to pool
        /// </summary>
        public virtual void ReturnObjectToPool()
        {
            if (OnReturningToPool != null) {
                OnReturningToPool(this);
            }
        }

        public delegate void ReturningToPool(GameObjectPoolItem item);
    }
}
