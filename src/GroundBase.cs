/*
 * Component that only exposes the MeshFilter for a ground piece's top surface.
 */
using UnityEngine;

namespace SydaTia.Game
{
    public class GroundBase : MonoBehaviour
    {
        public MeshFilter topMesh;
    }
}
