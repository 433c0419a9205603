/*
 * A Spine IUpdatable that also exposes an integer Order.
 */
using UnityEngine;

namespace Spine {
	public interface IConstraint : IUpdatable {
		int Order { get; }
	}
}
