/*
 * Empty scene component on which HintController runs its hint coroutines.
 */
using DG.Tweening;
using UnityEngine;
using Zenject;

namespace Game.Hint
{
    public class HintView : MonoBehaviour
    {

    }
}
