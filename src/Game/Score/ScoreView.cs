/*
 * Empty MonoBehaviour that ScoreInstaller binds and ScoreController receives as its view.
 */
using UnityEngine;

namespace Game.Score {
    public class ScoreView : MonoBehaviour {
    }
}
