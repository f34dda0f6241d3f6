/*
 * Keeps the x/z bounds of chunks and items reported by a mesh merger in static lists, and draws
 * them as wire boxes when this object is selected in the editor. Because the lists are static,
 * data survives across instances until DeleteChunks replaces them. Colors are graded by group
 * number divided by the largest group seen so far. SwapColour exchanges the chunk and item
 * palettes, and at runtime the object destroys itself in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class MeshMergerVisualization : MonoBehaviour
{
    private struct FourPoint
    {
        public float max_x;
        public float min_x;
        public float max_z;
        public float min_z;
        public int group;
        /// <summary>
        /// A running maximum raised by every FourPoint constructed; DeleteChunks does not lower it.
        /// </summary>
        public static int maxGroup;
        public FourPoint(float max_x, float min_x, float max_z, float min_z, int group)
        {
            this.max_x = max_x;
            this.min_x = min_x;
            this.max_z = max_z;
            this.min_z = min_z;
            this.group = group;
            if (group > maxGroup)
            {
                maxGroup = group;
            }
        }
    }
    GUIStyle myStyle = new GUIStyle();
    static List<FourPoint> chunks = new List<FourPoint>();
    static List<FourPoint> items = new List<FourPoint>();
    static Vector2 _colorVector2 = new Vector2(1, 0);
    static int textColor = 1;
    
    //removes all chunks that Mesh Merger had created
    public static void DeleteChunks()
    {
        chunks = new List<FourPoint>();
        items = new List<FourPoint>();
    }
    //adds an item Mesh Merger had added to a chunk
    public static void AddItemToChank(float max_x, float min_x, float max_z, float min_z, int group)
    {
        items.Add(new FourPoint(max_x, min_x, max_z, min_z, group));
    }
    //adds a chunk the Mesh Merger had created
    public static void AddChunk(float max_x, float min_x, float max_z, float min_z, int group)
    {
        chunks.Add(new FourPoint(max_x, min_x, max_z, min_z, group));       
    }
    /// <summary>
    /// The vector packs the bounds in the order max_x, min_x, max_z, min_z.
    /// </summary>
    public static void AddChunk(Vector4 vec, int group)
    {
        chunks.Add(new FourPoint(vec.x, vec.y, vec.z, vec.w, group));
    }
    //removes the visualisation object at runtime
    public void Awake()
    {
        Destroy(gameObject);
    }
    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        myStyle.fontSize = 15;
        myStyle.normal.textColor = new Color(textColor, textColor, textColor);
        for (int i = 0; i < chunks.Count; i += 1)
        {
            // Taking absolute values makes the box size the same whichever way round the bounds
            // were given.
            float xsize = Mathf.Abs(chunks[i].max_x - chunks[i].min_x);
            float zsize = Mathf.Abs(chunks[i].max_z - chunks[i].min_z);
            Vector3 corner1 = new Vector3(chunks[i].max_x, 0, chunks[i].max_z);
            Vector3 corner3 = new Vector3(chunks[i].min_x, 0, chunks[i].min_z);
            Vector3 centre = Vector3.Lerp(corner1, corner3, 0.5f);
            // With maxGroup 4 and the vector at (1,0), group 2 gives red |1-0.5| = 0.5 and blue
            // 0.5, and group 4 gives red 0 and blue 1.
            Gizmos.color = new Color(Mathf.Abs(_colorVector2.x - (1f / FourPoint.maxGroup) * chunks[i].group), 0, Mathf.Abs(_colorVector2.y - (1f / FourPoint.maxGroup) * chunks[i].group));
                // Boxes are one unit tall and centered at y = 0.
                Gizmos.DrawWireCube(centre, new Vector3(xsize, 1, zsize));
        }
        for (int i = 0; i < items.Count; i += 1)
        {
            float xsize = Mathf.Abs(items[i].max_x - items[i].min_x);
            float zsize = Mathf.Abs(items[i].max_z - items[i].min_z);
            Vector3 corner1 = new Vector3(items[i].max_x, 0, items[i].max_z);
            Vector3 corner3 = new Vector3(items[i].min_x, 0, items[i].min_z);
            Vector3 centre = Vector3.Lerp(corner1, corner3, 0.5f);
            // Items use the vector's components the other way round, with green fixed at 0.5, so
            // they contrast with chunks of the same group.
            Gizmos.color = new Color(Mathf.Abs(_colorVector2.y - (1f / FourPoint.maxGroup) * items[i].group), 0.5f, Mathf.Abs(_colorVector2.x - (1f / FourPoint.maxGroup) * items[i].group));
            Gizmos.DrawWireCube(centre, new Vector3(xsize, 1, zsize));
        }
    }
    //swaps the colours of item and chank
    public static void SwapColour()
    {

        // Swapping x and y exchanges the chunk and item gradients; the text color toggles between
        // black and white.
        _colorVector2 = new Vector2(_colorVector2.y, _colorVector2.x);
        if (textColor == 1)
        {
            textColor = 0;
        }
        else
        {
            textColor = 1;
        }
    }
}
