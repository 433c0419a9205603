/*
 * Behaviour with no members that only hosts the flare coroutine.
 */
using UnityEngine;

public class FlareView : MonoBehaviour
{

}
