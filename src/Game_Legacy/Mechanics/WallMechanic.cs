/*
 * Sends destroyed tiles into walls and hides edge walls during a turn's mechanics pass.
 * OnItemDestroyed is subscribed in Initialize and removed in Dispose. It gives each destroyed Tile
 * to the first edge wall that can take it and counts the tile in _flyingTiles until the insert
 * callback fires. Execute waits for all such tiles to land. It then hides the edge walls it found,
 * removes them from the tracked list and reports a field change. Finally it waits until the last
 * hidden wall's object is inactive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game_Legacy.Damage;
using Game_Legacy.GameField;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;

namespace Game_Legacy.Mechanics
{
    public class WallMechanic : BaseMechanic
    {
        private readonly IDamageDealer _damageDealer;
        private readonly IField _field;
        private List<Wall> _walls;
        /// <summary>
        /// Tiles handed to walls whose insert callback has not fired yet.
        /// </summary>
        private int _flyingTiles;
        
        public WallMechanic(IDamageDealer damageDealer, IField field)
        {
            _damageDealer = damageDealer;
            _field = field;
        }

        public override MechanicType MechanicType
        {
            get { return MechanicType.Wall; }
        }

        public override void Initialize()
        {
            base.Initialize();
            _walls = _field.GetAllBlockers<Wall>(ItemId.Wall);
            _damageDealer.OnItemDestroyed += OnItemDestroyed;
        }

        public override IEnumerator Execute(Action onFieldChanged)
        {
            // Edge walls are taken before the wait for flying tiles, so the walls hidden are the
            // ones found at the start of the run.
            List<Wall> edgeWalls = GetEdgeWalls();
            bool needDestroy = edgeWalls.Count > 0;

            // Blocks the run until every inserted tile has landed.
            while (_flyingTiles != 0)
            {
                yield return new UnityEngine.WaitForEndOfFrame();
            }

            if (needDestroy)
            {
                onFieldChanged.Invoke();
                Wall lastWall = null;
                foreach (Wall wall in edgeWalls)
                {
                    lastWall = wall;
                    wall.Hide();
                    _walls.Remove(wall);
                }

                // Waits only on the last wall hidden in the loop, polling until its game object is
                // no longer active.
                while (lastWall != null && lastWall.gameObject.activeSelf)
                {
                    yield return new UnityEngine.WaitForEndOfFrame();
                }
            }

            IsCompleted = true;
        }

        public override void Dispose()
        {
            base.Dispose();
            _damageDealer.OnItemDestroyed -= OnItemDestroyed;
        }

        private void OnItemDestroyed(BaseItem baseItem)
        {
            // Only tiles are routed to walls; other destroyed items are ignored.
            if (baseItem.ItemId != ItemId.Tile)
            {
                return;
            }

            Tile tile = (Tile) baseItem;
            List<Wall> edgeWalls = GetEdgeWalls();
            foreach (Wall wall in edgeWalls)
            {
                // Each tile goes to at most one wall, the first in list order that accepts it.
                if (wall.CanInsertTile(tile))
                {
                    // Incremented before InsertTile, so Execute waits for the tile even if the
                    // callback fires later.
                    _flyingTiles++;
                    wall.InsertTile(tile, OnTileInserted);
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
            return new List<Wall>();
        }
    }
}
