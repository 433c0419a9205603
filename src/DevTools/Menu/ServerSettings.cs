/*
 * Declares an empty component with no fields or behaviour of its own.
 */
using UnityEngine;

namespace DevTools.Menu {
    public class ServerSettings : MonoBehaviour {}
}
