/*
 * Settable Action callbacks for pause and unpause; assigning one replaces the earlier handler.
 */
using System;

namespace Mitaro.TreasureHunters.Pause {
	public interface IPauseController {
		Action OnApplicationPaused { get; set; }
		Action OnApplicationUnpaused { get; set; }
	}
}
