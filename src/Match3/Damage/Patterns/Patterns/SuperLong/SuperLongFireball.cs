/*
 * Fireballs fly from their start point to a damage node's cell with a DOTween move and hand back
 * both the node and themselves on arrival.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Match3.Damage.Patterns.Patterns.SuperLong
{
    /// <summary>
    /// The fireball a super-long piece sends to each cell it damages.
    /// </summary>
    public class SuperLongFireball : MonoBehaviour
    {
        private const float FLIGHT_DURATION = 0.3f;

        public void MoveToTarget(DamageNode node, Action<DamageNode, SuperLongFireball> onMoveFinished)
        {
            // Through GetCell, a group node's fireball aims at its group's first cell.
            var target = node.GetCell().transform.position;
            // The fireball keeps its current z and only its x and y are tweened.
            transform.DOMove(new Vector3(target.x, target.y, transform.position.z), FLIGHT_DURATION)
                .OnComplete(() => onMoveFinished(node, this));
        }
    }

    public class SuperLongFireballPool : EffectsPool<SuperLongFireball>
    {
    }
}
