/*
 * A MonoBehaviour on which OwlMechanic starts its coroutines. It declares no members.
 */
using UnityEngine;

public class OwlMechanicView : MonoBehaviour
{
    
}
