/*
 * Empty MonoBehaviour that ScoreInstaller binds from a scene reference and injects into
 * ScoreController.
 */
using UnityEngine;

namespace Mitaro.TreasureHunters.Game.Score
{
	public class ScoreView : MonoBehaviour
	{
	}
}
