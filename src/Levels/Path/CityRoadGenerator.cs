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
			while (base.transform.childCount > 0)
			{
				Object.DestroyImmediate(base.transform.GetChild(0).gameObject);
			}
			PathPart[] pathParts = path.GetComponentsInChildren<PathPart>();
			for (int i = 0; i < pathParts.Length; i++)
			{
			}
		}
	}
}
