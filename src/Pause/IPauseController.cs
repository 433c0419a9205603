/*
 * Holds settable callbacks for application pause and unpause.
 */
using System;

namespace Pause
{
	public interface IPauseController
	{
		Action OnApplicationPaused    { get; set; }
		Action OnApplicationUnpaused  { get; set; }
	}
}
