/*
 * Owns the 9x9 board of Cell objects and a separate list of drop generators. Cells stays null
 * until Initialize, the IInitializable entry point, runs, so no other member may be used before
 * then. Each change made through AddAsItem, AddAsSubstrate, AddAsBlocker, RemoveItem, Damage and
 * DamageAsNear ends with a visibility refresh of that cell; MoveBlocker and DamageBackItem skip
 * the refresh.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;
using Game;
using Game.Field;

public class Field : IInitializable
{
    public List<BaseDropGenerator> DropGenerators = new List<BaseDropGenerator>();

    private readonly ItemsPriority _priorities;

    public Field(ItemsPriority priorities)
    {
        _priorities = priorities;
    }

    public Cell[,] Cells { get; private set; }

    public void Initialize ()
    {
        Cells = new Cell[9, 9];
        for (var i = 0; i < 9; i++)
        {
            for (var j = 0; j < 9; j++)
            {
                Cells [i, j] = new Cell (_priorities);
            }
        }
    }

    public List<T> GetAllBlockers<T>(ItemType itemType)
        where T : BaseItem
    {
        var list = new List<T>();

        foreach (var cell in Cells)
        {
            if (cell.Blockers.ContainsKey(itemType))
            {
                // A blocker whose runtime class isn't T is added to the list as null because of
                // the as cast.
                list.Add(cell.Blockers[itemType] as T);
            }
        }

        return list;
    }
    
    /// <summary>
    /// Returns main-layer items of one type, filtered by super type. For Tile, every tile except
    /// SuperLong ones is kept; for any other type, only items with no superable property or with
    /// SuperType None are kept. Example: a Tile with SuperType Cross is returned, but a non-Tile
    /// item with Cross isn't.
    /// </summary>
    public List<T> GetAllMainItems<T>(ItemType itemType)
        where T : BaseItem
    {
        var list = new List<T>();
        
        foreach (var cell in Cells)
        {
            if(cell.Item == null || cell.Item.ItemType != itemType)
            {
                continue;
            }
            
            var superableItem = cell.Item.GetSuperableProperty();
            if (superableItem == null)
            {
                list.Add(cell.Item as T);
            }               
            else
            {
                if(itemType == ItemType.Tile)
                {
                    if(superableItem.SuperType != SuperType.SuperLong)
                    {
                        list.Add(cell.Item as T);
                    }
                }
                else if(superableItem.SuperType == SuperType.None)
                {
                    list.Add(cell.Item as T);
                }
            }
        }
        
        return list;
    }

    public List<T> GetAllSubstrates<T>(ItemType itemType)
        where T : BaseItem
    {
        var list = new List<T>();

        foreach (var cell in Cells)
        {
            if (cell.Substrate != null && cell.Substrate.ItemType == itemType)
            {
                list.Add(cell.Substrate as T);
            }
        }

        return list;
    }

	public List<T> GetAllItems<T>(ItemType itemType, ItemCategory category)
		where T : BaseItem
	{
		switch (category)
		{
		case ItemCategory.Substrate:
			return GetAllSubstrates<T>(itemType);
		case ItemCategory.Blocker:
			return GetAllBlockers<T>(itemType);
		case ItemCategory.Main:
			return GetAllMainItems<T>(itemType);
		}

		// An ItemCategory not handled above gives an empty list, not an exception.
		return new List<T>();			
	}

    public List<T> GetAllGenerators<T>(GeneratorType generatorType)
        where T : BaseGenerator
    {
        var generatorsList = new List<T>();

        foreach (var cell in Cells)
        {
            if (cell.Generator != null && cell.Generator.GeneratorType == generatorType)
            {
                generatorsList.Add(cell.Generator as T);
            }
        }

        return generatorsList;
    }

    public List<T> GetAllDropGenerators<T>(DropGeneratorType dropGeneratorType)
        where T : BaseDropGenerator
    {
        var generatorList = new List<T>();

        foreach (var generator in DropGenerators)
        {
            if (generator.DropGeneratorType == dropGeneratorType)
            {
                generatorList.Add(generator as T);
            }
        }

        return generatorList;
    }

    public bool IsOnTop(BaseItem item)
    {
        var isOnTop = true;
        // Checks every cell with a smaller J in the item's column; the item counts as on top only
        // if all of those cells hold holes. Example: at J=3, cells J=2, 1 and 0 must each hold a
        // Hole or RoundedHole; at J=0 the loop doesn't run and the result is true.
        for (var j = item.Coords.J - 1; j >= 0; j--)
        {
            var cell = GetCell(item.Coords.I, j);
            if (!cell.IsAnyHole())
            {
                isOnTop = false;
            }
        }
        return isOnTop;
    }

    public void RemoveItem(BaseItem item)
    {
        // The cell is found through item.Coords, so the item's coordinates must still point at the
        // cell it occupies.
        var cell = Cells[item.Coords.I, item.Coords.J];
        // Layers are checked in the order item, substrate, blocker; blockers are matched by type
        // key, so whatever blocker of that type the cell holds is removed.
        if (cell.Item == item)
        {
            cell.Item = null;
        }
        else if (cell.Substrate == item)
        {
            cell.Substrate = null;
        }
        else if (cell.Blockers.ContainsKey(item.ItemType))
        {
            cell.Blockers.Remove(item.ItemType);            
        }
        UpdateItemsVisibility(Cells[item.Coords.I, item.Coords.J]);
    }

    public void Damage(ItemCoords coords)
    {
        Cells[coords.I, coords.J].Damage();
        // The refresh re-applies hiding after the hit, because the hit can change which layers are
        // present.
        UpdateItemsVisibility(Cells[coords.I, coords.J]);
    }

    public void DamageAsNear(ItemCoords coords)
    {
        Cells[coords.I, coords.J].DamageAsNear();
        UpdateItemsVisibility(Cells[coords.I, coords.J]);
    }

    public void DamageBackItem(ItemCoords coords)
    {
        // Damages the substrate directly, bypassing blockers and the main item, with no visibility
        // refresh; Substrate must not be null.
        Cells[coords.I, coords.J].Substrate.Damage();
    }

    public bool IsCorrectCoords(int i, int j)
    {
        return IsCorrectCoord(i) && IsCorrectCoord(j);
    }
    
    public bool IsCorrectCoord(int coord)
    {
        // Valid indices are 0 to 8, matching the 9x9 grid built in Initialize.
        return coord >= 0 && coord < 9;
    }

    public void AddAsItem(BaseItem item, ItemCoords coords)
    {
        Cells[coords.I, coords.J].Item = item;
        UpdateItemsVisibility(Cells[coords.I, coords.J]);
    }

    public void AddAsSubstrate(BaseItem item, ItemCoords coords)
    {
        Cells[coords.I, coords.J].Substrate = item;
        UpdateItemsVisibility(Cells[coords.I, coords.J]);
    }

    public void AddAsBlocker(BaseItem item, ItemCoords coords)
    {
        // Dictionary.Add throws if the cell already holds a blocker of this type, which enforces
        // one blocker per type per cell.
        Cells[coords.I, coords.J].Blockers.Add(item.ItemType, item);
        UpdateItemsVisibility(Cells[coords.I, coords.J]);
    }

	public void MoveBlocker(BaseItem item, ItemCoords to)
	{
		// The source cell comes from the item's current Coords, so this must be called before
		// those are updated; adding at the target throws if that cell already has a blocker of
		// this type.
		GetCell(item.Coords).Blockers.Remove(item.ItemType);
		GetCell(to).Blockers.Add(item.ItemType, item);
	}

    public Cell GetCell(int i, int j)
    {
        return Cells[i, j];
    }

    public Cell GetCell(ItemCoords coords)
    {
        return GetCell(coords.I, coords.J);
    }

    private void UpdateItemsVisibility(Cell cell)
    {
        // A hiding blocker hides the item, the substrate and all blockers except one hiding
        // blocker, which stays visible.
        var isUnderHidingBlocker = cell.IsUnderHidingBlocker();

        if (cell.Item != null)
        {
            cell.Item.Show(!isUnderHidingBlocker);
        }

        if (cell.Substrate != null)
        {
            cell.Substrate.Show(!isUnderHidingBlocker);
        }

        if (!isUnderHidingBlocker)
        {
            foreach (var blocker in cell.Blockers)
            {
                blocker.Value.Show(true);
            }
        }
        else
        {
            foreach (var blocker in cell.Blockers)
            {
                blocker.Value.Show(false);
            }

            // Reached only when a hiding blocker exists; the first one in dictionary enumeration
            // order is shown, and its IsAppeared state is passed along.
            var importantBlocker = cell.Blockers.FirstOrDefault(c => _priorities.IsHidingBlocker(c.Key)).Value;
            importantBlocker.Show(true, importantBlocker.IsAppeared);
        }
    }
}
