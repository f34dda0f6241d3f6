/*
 * Schedules tap indicators for a level. InitElement gathers every PathPart under the level's
 * PathControllers and sorts them by PathEndTime. It then gives each QueueSetting the parts that
 * require a tap and whose next path has one of that setting's pathTypes. Each frame while the hero
 * is live and the view is enabled, each setting shows at most one indicator from the shared pool.
 * This happens once the next part's end time is close enough and its queue has room.
 * SetNextTapIndex raises the minimum tap index, so stale pooled indicators are reset and earlier
 * parts are skipped.
 */
using System.Collections.Generic;
using UnityEngine;

using Utils.GameObjects;

using Levels.Path;
using Levels;
using Levels.Elements;

namespace UI.City.Indicators
{
    /// <summary>
    /// This controller manages queues of indicators.     
    /// </summary>
    public class IndicatorsController : MonoBehaviour, IElement
    {
        /// <summary>
        /// Because this is a struct held in the queues array, its cursor and MinTapIndex persist
        /// only because callers change it through queues[i] rather than through a copy.
        /// </summary>
        [System.Serializable]
        public struct QueueSetting
        {
            public List<PathType> pathTypes;
            public IndicatorQueueBase queue;
            public float TimeToQueueTapIndicator;
            public int MinTapIndex;
            /// <summary>
            /// Cursor into parts marking the next part to schedule; Reset rewinds it to 0.
            /// </summary>
            int partIndex;
            List<PathPart> parts;
            GameObjectPool<TapIndicator> pool;

            public void Init(List<PathPart> partsCollection, GameObjectPool<TapIndicator> pool)
            {
                parts = new List<PathPart>();
                this.pool = pool;

                for (int i = 0; i < partsCollection.Count; i++)
                {
                    // Parts without a nextPath are excluded, so the pathTypes filter never reads a
                    // null path.
                    if (partsCollection[i].RequireTap && partsCollection[i].nextPath != null && pathTypes.Contains(partsCollection[i].nextPath.pathType))
                        parts.Add(partsCollection[i]);
                }
            }

            public void UpdateTime(float time)
            {
                // For example, with TimeToQueueTapIndicator 1.5 and a part ending at 10, the
                // indicator is queued once time passes 8.5. While the queue is full the cursor
                // waits, and at most one part advances per frame.
                if (partIndex < parts.Count && time + TimeToQueueTapIndicator > parts[partIndex].PathEndTime
                    && !queue.IsFull)
                {
                    Show(queue, parts[partIndex]);
                    // The cursor advances even when Show skips the part for having a TapIndex
                    // below MinTapIndex.
                    partIndex++;
                }
            }

            public void Reset()
            {
                // The filtered parts list is kept, so a reset replays the same parts from the
                // start.
                partIndex = 0;
                MinTapIndex = 0;
            }

            public void HideUs()
            {
                pool.GetItem().gameObject.SetActive(false);
            }

            void Show(IndicatorQueueBase queue, PathPart part)
            {
                // Parts below MinTapIndex get no indicator, which keeps indicators from before a
                // SetNextTapIndex call from reappearing.
                if (part.TapIndex >= MinTapIndex)
                    pool.GetItem().Show(queue, part, TimeToQueueTapIndicator);
            }
        }

        static IndicatorsController _instance;
        bool isViewEnabled = true;

        GameObjectPool<TapIndicator> _pool;

        public static IndicatorsController instance
        {
            get
            {
                if (_instance == null)
                {
                    // Found lazily in the scene on first access and cached after that.
                    _instance = FindObjectOfType<IndicatorsController>();
                }
                return _instance;
            }
        }

        public GameObjectPool<TapIndicator> pool
        {
            get
            {
                if (_pool == null)
                {
                    // Created lazily as a UI pool rooted at this transform; every queue setting
                    // shares this one pool.
                    _pool = new GameObjectPool<TapIndicator>();
                    _pool.isUI = true;
                    _pool.Init(transform);
                }
                return _pool;
            }
        }

        [SerializeField]
        private QueueSetting[] queues;

        PathController[] pathControllers;

        LevelBase _level;

        /// <summary>
        /// Called to make sure the memory will not contains wrong indexes to avoid conflicts
        /// </summary>
        /// <param name="index"></param>
        public void SetNextTapIndex(int index)
        {
            var items = pool.ReleasedItems;
            for (int i = 0; i < items.Count; i++)
            {
                // Released items with an earlier tap index are reset so they do not carry over
                // after the jump.
                if (items[i].TapIndex < index)
                {
                    items[i].ResetElement();
                }
            }
            for (int i = 0; i < queues.Length; i++)
            {
                queues[i].MinTapIndex = index;
            }
        }

        #region IElement implementation

        public void LevelPaused()
        {

        }

        public void LevelResumed()
        {

        }

        public void StartElement(float time)
        {

        }

        public void StopElement()
        {

        }

        public void ResetElement()
        {
            for (int j = 0; j < queues.Length; j++)
            {
                queues[j].Reset();
            }

            pool.ClearPoolItems();
        }

        public void InitElement(LevelBase level)
        {
            this._level = level;
            pathControllers = level.GetComponentsInChildren<PathController>();

            List<PathPart> tmpParts = new List<PathPart>();

            for (int i = 0; i < pathControllers.Length; i++)
            {
                tmpParts.AddRange(pathControllers[i].GetComponentsInChildren<PathPart>());
            }

            // Ascending PathEndTime, with equal times left as ties. Each setting walks its parts
            // in this order, so the cursor test only ever looks at the earliest unscheduled part.
            tmpParts.Sort((x, y) => x.PathEndTime > y.PathEndTime ? 1 : (x.PathEndTime < y.PathEndTime ? -1 : 0));

            for (int i = 0; i < queues.Length; i++)
            {
                queues[i].Init(tmpParts, pool);
            }
        }

        public void UpdateTime(float time)
        {
            // While the view is disabled the cursors stop. When it is re-enabled, parts whose time
            // has passed still meet the cursor test and are shown one per frame.
            if (_level.Hero.IsLive && isViewEnabled)
            {
                for (int i = 0; i < queues.Length; i++)
                    queues[i].UpdateTime(time);
            }
        }

        public void LevelExited()
        {

        }

        public void DisableIndicatorsView()
        {
            isViewEnabled = false;
        }

        public void EnableIndicatorsView()
        {
            isViewEnabled = true;
        }
        #endregion
    }
}
