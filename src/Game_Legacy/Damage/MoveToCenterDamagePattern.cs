/*
 * Pulls the combination's items toward a centre item, then damages every node with the
 * MoveToCenter type. Movement starts only if a centre exists and every node passes the movement
 * checks; if one fails, no item moves and damage fires at once. Each started move increments a
 * counter, and its completion callback decrements it. The coroutine polls once per frame until the
 * counter reaches zero, so it ends only if every move calls back exactly once.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Game_Legacy.Damage.Signals;
using Game_Legacy.GameField;
using Scenes.Match3.Items;
using UnityEngine;

namespace Game_Legacy.Damage
{
    public class MoveToCenterDamagePattern : BaseDamagePattern
    {
        private readonly IField _field;
        private readonly DamageNodeSignal _damageNodeSignal;

        private MoveToCenterDamagePatternParams _params;
        /// <summary>
        /// Shared between DealDamage and the move callbacks, and reset to zero at the start of each
        /// call.
        /// </summary>
        private int _countOfMovingItems;

        public MoveToCenterDamagePattern(IField field, DamageNodeSignal damageNodeSignal)
        {
            _field = field;
            _damageNodeSignal = damageNodeSignal;
        }
        
        public override IEnumerator DealDamage(BaseDamagePatternParams @params)
        {
            _params = @params as MoveToCenterDamagePatternParams;
            _countOfMovingItems = 0;
            
            // One failing node blocks movement for the whole group; nothing moves partially.
            if (CanMoveToCenter(_params.Nodes) && _params.Center != null)
                StartMovingItemsToCenter(_params.Nodes, _params.Center);

            while (_countOfMovingItems != 0)
            {
                yield return new WaitForEndOfFrame();
            }
            
            _params.Nodes.ForEach(node => _damageNodeSignal.Fire(node, DestroyGroupType.MoveToCenter));
        }
        
        private bool CanMoveToCenter(List<DestroyNode> nodes)
        {
            for (var i = 0; i < nodes.Count; i++)
            {
                // A node already attached to a group rejects movement for all nodes.
                if (nodes[i].Group != null)
                {
                    return false;
                }
                
                if (!CanMoveToCenter(nodes[i].Cell.Item))
                {
                    return false;
                }
            }

            return true;
        }
        
        /// <summary>
        /// Rejects an empty cell, a cell under blockers, an item with a super id, a colorable item
        /// that can't be destroyed in or moved to the combination's centre, and a marked tile.
        /// </summary>
        private bool CanMoveToCenter(BaseItem item)
        {
            if (item == null)
                return false;
            
            if (_field.GetCell(item.Coords).IsUnderBlockers())
                return false;

            var superableProperty = item.GetSuperableProperty();
            // A null superable property counts as no super, so plain items can move.
            if (superableProperty != null && superableProperty.SuperId != SuperId.None)
                return false;

            var colorableProperty = item.GetColorableProperty();
            if (colorableProperty != null)
            {
                if (!colorableProperty.CanBeDestroyedInCombination || !colorableProperty.CanMoveInCenterOfCombination)
                    return false;
            }

            if (item.ItemId == ItemId.Tile && ((Tile) item).IsMark)
                return false;

            return true;
        }

        private void StartMovingItemsToCenter(List<DestroyNode> nodes, BaseItem center)
        {
            foreach (var node in nodes)
            {
                var item = node.Cell.Item;
                if (item == null)
                    continue;
                _countOfMovingItems++;
                // The item receives the centre's coordinates and reports back through
                // OnItemMoveFinished, which decrements the counter.
                item.MoveItemToCenterOfCombination(center.Coords, OnItemMoveFinished);
                // Tags the item as part of an animated combination right after its move starts.
                item.SetDamageSource(DamageSource.PartOfAnimatedCombination);
            }
        }

        private void OnItemMoveFinished()
        {
            _countOfMovingItems--;
        }
    }
}
