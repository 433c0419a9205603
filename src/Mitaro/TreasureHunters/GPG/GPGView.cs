/*
 * Empty MonoBehaviour; the installer binds a single instance built from its prefab.
 */
using UnityEngine;

namespace GPG
{
    public class GPGView : MonoBehaviour
    {
    }
}
