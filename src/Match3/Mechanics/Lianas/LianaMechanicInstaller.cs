/*
 * Registers LianaMechanic as a Mechanic binding through the generic mechanic installer.
 */
using Models.Roots.Players.Scenes.Match3;
using UnityEngine;
using Zenject;

namespace Match3.Mechanics.Lianas {
	public class LianaMechanicInstaller : MechanicInstaller<LianaMechanicInstaller, LianaMechanic> {
	}
}
