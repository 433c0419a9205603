/*
 * Empty MonoBehaviour that the installer finds in the scene and binds.
 */
using UnityEngine;

public class PaymentView : MonoBehaviour
{
}
