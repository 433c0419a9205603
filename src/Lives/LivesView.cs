/*
 * Declares an empty Unity component in the Lives namespace, with no fields or behavior.
 */
using UnityEngine;
using ValberelLib.UI;
using TMPro;
using DG.Tweening;
using DorteTec.Core;
using ValberelLib;

namespace Lives
{
    public class LivesView : MonoBehaviour
    {
    }
}
