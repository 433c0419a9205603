/*
 * Empty MonoBehaviour; ScoreInstaller only binds its scene instance in the container.
 */
using UnityEngine;

namespace Game_Legacy.Score
{
    public class ScoreView : MonoBehaviour
    {
    }
}
