/*
 * Empty MonoBehaviour that declares no fields or behaviour of its own.
 */
using UnityEngine;

namespace Digger
{
	public class BoosterFX : MonoBehaviour
	{

	}
}
