/*
 * Exposes the road piece's width and height, set in the Inspector, as read-only values.
 */
using UnityEngine;

namespace Utils.GameUtils
{
    public class RoadPrefab : MonoBehaviour
    {
        [SerializeField]
        int width;
        [SerializeField]
        int height;
        public int Width {
            get { return width; }
        }
        public int Height {
            get { return height; }
        }
    }
}
