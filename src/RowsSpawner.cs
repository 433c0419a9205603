/*
 * Declares an empty MonoBehaviour, adding no behavior to its object.
 */
using UnityEngine;


public class RowsSpawner : MonoBehaviour {
 
}
