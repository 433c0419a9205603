/*
 * Holds the scene objects that AdditionalMovesAnimationsController activates, scales, animates and
 * moves.
 */
using UnityEngine;

public class AdditionalMovesAnimationsView : MonoBehaviour
{
	public GameObject Windrose;
	public GameObject MainWindrose;
	public GameObject BackWindrose;
	public GameObject TargetWindrose;
	public GameObject Background;
	public GameObject WindroseExplosion;
}
