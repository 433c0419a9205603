/*
 * Supplies the prefab that RequestController instantiates for each request; the prefab must carry
 * a RequestObject.
 */
using UnityEngine;

public class RequestView : MonoBehaviour
{
	public GameObject RequestPrefab; 
}
