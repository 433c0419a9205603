/*
 * Contravariant state changer. The params argument is optional and defaults to null.
 */
using UnityEngine;

namespace Utils.State
{
	public interface IStatable<in TState>
	{
		void ChangeState(TState state, IStateParams stateParams = null);
	}
}
