/*
 * Replaces each direct child of this object with four half-scale copies, laid out two by two in Y
 * and Z, shifted toward -X and given a random X jitter. Afterwards the original children are
 * destroyed. Generate drives the whole pass, and GenerateCubes builds the copies for one child.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Levels.Helpers
{
    public class CubeWalCreator : MonoBehaviour
    {
        public int XPosScale = 1;

        public void Generate()
        {
            // GetComponentsInChildren also returns this transform and deeper descendants, so only
            // the direct children are taken as platforms.
            Transform[] platforms = GetComponentsInChildren<Transform>();

            foreach (Transform platform in platforms)
            {
                if (platform.parent == transform)
                {
                    GenerateCubes(platform.gameObject);
                }
            }


            // This second pass runs after all the copies exist. The array still holds only the
            // children gathered before copying, so the new copies, though also direct children,
            // are kept.
            for (int i = 0; i < platforms.Length; i++)
            {
                if (platforms[i].parent == transform)
                {
                    DestroyImmediate(platforms[i].gameObject);
                }
            }
        }

        public void GenerateCubes(GameObject go)
        {
            List<GameObject> gos = new List<GameObject>();

            Vector3 scale = go.transform.localScale;
            scale.x /= 2f;
            scale.y /= 2f;
            scale.z /= 2f;

            Vector3[] poses = new Vector3[] { go.transform.position, go.transform.position,
                                                go.transform.position, go.transform.position};

            // Example: localScale (4, 2, 2) with XPosScale 1 gives copy scale (2, 1, 1) and
            // scaledX 1. Copies start 1 unit toward -X and ±0.5 in Y and Z, then move back toward
            // +X by a random amount of up to 1 unit.
            float scaledX = scale.x * XPosScale / 2f;

            poses[0] += new Vector3(-scaledX, -scale.y / 2, scale.z / 2);
            poses[1] += new Vector3(-scaledX, -scale.y / 2, -scale.z / 2);
            poses[2] += new Vector3(-scaledX, scale.y / 2, scale.z / 2);
            poses[3] += new Vector3(-scaledX, scale.y / 2, -scale.z / 2);

            Vector3 pos = Vector3.zero;

            for (int i = 0; i < 4; i++)
            {
                GameObject newGO = Instantiate(go, go.transform.parent);
                pos = poses[i];
                pos.x += Random.value * scaledX;
                newGO.transform.position = pos;
                newGO.transform.localScale = scale;

                gos.Add(newGO);
            }
        }
    }
}
