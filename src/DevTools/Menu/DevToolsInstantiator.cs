using UnityEngine;
using Zenject;

namespace DevTools.Menu {
    /// <summary>
    /// Holds no logic.
    /// </summary>
    public class DevToolsInstantiator : MonoBehaviour {}
}
