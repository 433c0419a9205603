/*
 * An empty MonoBehaviour that ItemsDestroyController uses to run its coroutines.
 */
using UnityEngine;

public class ItemsDestroyView : MonoBehaviour
{

}
