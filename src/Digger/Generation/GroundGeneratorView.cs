/*
 * Scene component holding the CellsParent Transform reference, assigned in the inspector.
 */
using UnityEngine;

namespace Digger.Generation
{
    public class GroundGeneratorView : MonoBehaviour
    {
        public Transform CellsParent;
    }
}
