/*
 * Empty component; MixFieldController takes it as a constructor dependency but reads nothing from
 * it.
 */
using UnityEngine;

public class MixFieldView : MonoBehaviour
{
	
}
