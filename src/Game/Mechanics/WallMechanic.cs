/*
 * Clears walls one line at a time. The edge line is chosen by wall type and is hidden once every
 * coloured slot in it is filled. Slots are filled by tiles destroyed elsewhere: the damage
 * controller's destroy event hands each destroyed tile to the first edge wall that accepts it, and
 * a counter tracks tiles still flying. Execute waits for that counter to reach zero, then hides
 * the edge line and removes it from the list, so the next line becomes the edge on the following
 * run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Game.Damage;
using Game.Field;
using Game_Legacy;
using UnityEngine;

namespace Game.Mechanics
{
    public class WallMechanic : BaseMechanic
    {
        private readonly IDamageController _damageController;
        private readonly IFieldModel _fieldModel;
        
        private List<Wall> _walls;
        private int _flyingTiles;
        
        public WallMechanic(IDamageController damageController, IFieldModel fieldModel)
        {
            _damageController = damageController;
            _fieldModel = fieldModel;
        }
        
        public override MechanicType MechanicType => MechanicType.Wall;
        
        public override void Initialize()
        {
            base.Initialize();
            
            _walls = _fieldModel.GetAllBlockers<Wall>(ItemType.Wall);
            // Subscribed here and unsubscribed in Dispose. Between the two, every item the damage
            // controller destroys is passed to OnItemDestroyed.
            _damageController.OnItemDestroyed += OnItemDestroyed;
        }
        
        public override IEnumerator Execute(Action onFieldChanged)
        {
            List<Wall> edgeWalls = GetEdgeWalls();
            // With no edge walls left, there is nothing to destroy.
            bool needDestroy = edgeWalls.Count > 0;
            foreach (var edgeWall in edgeWalls)
            {
                // Walls without a colour slot never hold back destruction. A single coloured slot
                // still empty does.
                if (edgeWall.WallData.WallSlot == ItemColor.None)
                {
                    continue;
                }

                if (edgeWall.SlotFilled == false)
                {
                    needDestroy = false;
                }
            }
            
            // Waits for every tile sent by OnItemDestroyed to finish flying into its slot.
            while (_flyingTiles != 0)
            {
                yield return new WaitForEndOfFrame();
            }
            
            if (needDestroy)
            {
                onFieldChanged();
                Wall lastWall = null;

                foreach (var edgeWall in edgeWalls)
                {
                    lastWall = edgeWall; 
                    edgeWall.Hide();
                    // Removing the walls makes the next line the edge on the following Execute.
                    _walls.Remove(edgeWall);
                }

                // Waits until the last hidden wall's GameObject is inactive before completing.
                while (lastWall != null && lastWall.gameObject.activeSelf)
                {
                    yield return new WaitForEndOfFrame();
                }
            }

            IsCompleted = true;
        }

        public override void Dispose()
        {
            base.Dispose();
            _damageController.OnItemDestroyed -= OnItemDestroyed;
        }

        /// <summary>
        /// Only destroyed tiles are offered. Each goes to the first edge wall, in list order, that
        /// accepts it. The break keeps one tile from filling two slots.
        /// </summary>
        private void OnItemDestroyed(BaseItem baseItem)
        {
            if (baseItem.ItemType != ItemType.Tile)
            {
                return;
            }
            
            var tile = (Tile) baseItem;
            var edgeWalls = GetEdgeWalls();
            foreach (var edgeWall in edgeWalls)
            {
                if (edgeWall.CanInsertTile(tile))
                {
                    _flyingTiles++;
                    edgeWall.InsertTile(tile, OnTileInserted);
                    break;
                }
            }
        }
        
        private void OnTileInserted()
        {
            _flyingTiles--;
        }
        
        private List<Wall> GetEdgeWalls()
        {
            // Min starts at 100, so any coordinate below 100 replaces it. With no walls, the
            // bounds never change and the filter returns an empty list.
            ItemCoords min = new ItemCoords(100, 100);
            ItemCoords max = new ItemCoords(0, 0);
            
            var currentWallType = WallType.Bottom;
            
            foreach (var wall in _walls)
            {
                // Only the last wall's type survives the loop, and it decides the side for the
                // whole list.
                currentWallType = wall.WallData.WallType;
                
                if (wall.Coords.I > max.I)
                {
                    max.I = wall.Coords.I;
                }

                if (wall.Coords.J > max.J)
                {
                    max.J = wall.Coords.J;
                }
                
                if (wall.Coords.I < min.I)
                {
                    min.I = wall.Coords.I;
                }

                if (wall.Coords.J < min.J)
                {
                    min.J = wall.Coords.J;
                }
            }

            switch (currentWallType)
            {
                case WallType.Top:
                    return _walls.Where(i => i.Coords.J == max.J).ToList();
                
                case WallType.Bottom:
                    return _walls.Where(i => i.Coords.J == min.J).ToList();
                
                case WallType.Left:
                    return _walls.Where(i => i.Coords.I == max.I).ToList();
                
                case WallType.Right:
                    return _walls.Where(i => i.Coords.I == min.I).ToList();
            }

            // Reached only for a wall type not handled in the switch.
            throw new ArgumentOutOfRangeException();
        }
    }
}
