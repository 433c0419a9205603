/*
 * An empty MonoBehaviour. The installer instantiates its prefab and injects the result into
 * ApplicationUpdateController.
 */
using ApplicationUpdate;
using Language;
using UnityEngine;

namespace ApplicationUpdate
{
    public class ApplicationUpdateView : MonoBehaviour
    {
    }
}
