/*
 * Empty MonoBehaviour; it adds no behaviour beyond being a component.
 */
using UnityEngine;

public class AsyncProcessor : MonoBehaviour
{

}
