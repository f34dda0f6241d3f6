using UnityEngine;

namespace Levels.Path
{
	public class CityRoadGenerator : MonoBehaviour
	{
		public PathController path;

		public Vector3 EndPosLocalOffset;

		public float BodyScaller;

		public GameObject prefab;

		public void Generate()
		{
			// DestroyImmediate removes a child at once, so index 0 always holds the next child.
			while (transform.childCount > 0)
			{
				Object.DestroyImmediate(transform.GetChild(0).gameObject);
			}
			PathPart[] pathParts = path.GetComponentsInChildren<PathPart>();
			for (int i = 0; i < pathParts.Length; i++)
			{
				// One road piece per part, turned like the part, placed at EndPosLocalOffset in the
				// part's space and stretched along z by the part's length.
				Transform part = pathParts[i].transform;
				GameObject road = Object.Instantiate(prefab, transform);
				road.transform.position = part.TransformPoint(EndPosLocalOffset);
				road.transform.rotation = part.rotation;
				Vector3 scale = prefab.transform.localScale;
				scale.z = pathParts[i].Distance * BodyScaller;
				road.transform.localScale = scale;
			}
		}
	}
}
