/*
 * Empty MonoBehaviour that serves as the host for running hint coroutines.
 */
using UnityEngine;

public class HintView : MonoBehaviour
{
}
