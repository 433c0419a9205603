/*
 * An empty MonoBehaviour that serves as DownItemMechanic's view.
 */
using UnityEngine;

public class DownItemMechanicView : MonoBehaviour
{
    
}
