using UnityEngine;

namespace Game.Damage
{
	/// <summary>
	/// Component with no behaviour.
	/// </summary>
	public class DamageView : MonoBehaviour
	{
		
	}
}
