/*
 * Keeps a reusable set of T components under one parent. Children found at Init become the stock,
 * and the first becomes the template for clones. GetItem hands out the most recently parked item.
 * Each item returns itself through the callback set at Init, which lands in AddItem. Parked items
 * are disabled and hidden, using SetActive for UI or a layer change otherwise.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Utils.GameObjects
{
    public class GameObjectPool<T> where T : GameObjectPoolItem
    {
        public bool isUI;
        private List<T> poolItems = new List<T>();
        private List<T> releasedItems = new List<T>();
        Transform baseTransform;

        GameObject origin;
        public void Init(Transform transform)
        {
            baseTransform = transform;
            var items = baseTransform.GetComponentsInChildren<T>(true);
            for (int i = 0; i < items.Length; i++) {
                if (origin == null) { origin = items[i].gameObject; }
                items[i].Init(AddItem);
                AddItem(items[i]);
            }
        }

        public T GetItem()
        {
            if (poolItems.Count == 0) {
                // An empty pool clones the template under the pool's parent and registers its
                // return callback before handing it out.
                var newItem = Object.Instantiate(origin, baseTransform).GetComponent<T>();
                if (newItem != null) {
                    newItem.Init(AddItem);
                }
                AddItem(newItem);
            }
            // Takes from the end of the list, so items come out last-in, first-out.
            var item = poolItems[poolItems.Count - 1];
            poolItems.RemoveAt(poolItems.Count - 1);
            EnableObject(item, true);
            item.enabled = true;
            releasedItems.Add(item);
            return item;

        }

        public void AddItem(T item)
        {
            if (item != null) {

                if (releasedItems.Contains(item)) {
                    releasedItems.Remove(item);
                }
                // Returning an item that is already parked changes nothing, so a second return of
                // the same item adds no duplicate.
                if (!poolItems.Contains(item)) {
                    item.enabled = false;
                    EnableObject(item, false);
                    item.transform.SetParent(baseTransform);
                    poolItems.Add(item);
                }
            }
        }

        public void AddItem(GameObjectPoolItem item)
        {
            AddItem((T)item);
        }

        public void ClearPoolItems()
        {
            // The loop ends only because each item's return callback removes it from releasedItems
            // through AddItem.
            while (releasedItems.Count > 0) {
                releasedItems[0].ReturnObjectToPool();
            }
        }

        public ReadOnlyCollection<T> ReleasedItems {
            get { return releasedItems.AsReadOnly(); }
        }

        protected virtual void EnableObject(T item, bool flag)
        {
            if (isUI) {
                item.gameObject.SetActive(flag);
                return;
            }

            // Non-UI items stay active and are moved, together with all their children, between
            // the GameObjectUtils layers.
            GameObjectUtils.EnableObjectByLayer(item.gameObject, flag, isUI);
        }
    }
}
