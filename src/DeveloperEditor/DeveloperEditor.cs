/*
 * Declares a DeveloperEditor component with no members or behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DeveloperEditor
{
	public class DeveloperEditor : MonoBehaviour
	{

	}
}
