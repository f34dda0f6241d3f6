/*
 * Empty MonoBehaviour that adds no fields or behaviour to its GameObject.
 */
using UnityEngine;

namespace Levels.Helpers
{
    public class CubedGroundBuilder : MonoBehaviour
    {

    }
}
