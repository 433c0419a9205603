/*
 * Pairs a field with one item so the item can be placed through a single call: in a cell as main
 * item, blocker, substrate or edge, or as the child of a parent. Each method forwards to the
 * matching Cell or IParent method and returns the same item, so callers can create and place it in
 * one expression.
 */
using Match3.Items;
using Match3.Items.Children;
using Match3.Items.Properties;
using Scenes.Match3.Fields;
using Scenes.Match3.Items.Edges;
using DrareRen.Match3;

namespace Match3.Fields
{
    public struct CreateItemObject
    {
        private readonly Field _field;
        private readonly IItem _item;

        public CreateItemObject(Field field, IItem item)
        {
            _field = field;
            _item = item;
        }

        public IItem PutInCellAsMain(Coords coords)
        {
            _field.GetCell(coords).AddItemAsMain(_item);
            return _item;
        }

        public IItem PutInCellAsBlocker(Coords coords)
        {
            _field.GetCell(coords).AddItemAsBlocker(_item);
            return _item;
        }

        public IItem PutInCellAsSubstrate(Coords coords)
        {
            _field.GetCell(coords).AddItemAsSubstrate(_item);
            return _item;
        }

        public IItem PutInCellAsEdge(Coords coords, EdgeType edgeType)
        {
            // The cast throws InvalidCastException unless the item implements IEdge, and edgeType
            // becomes the key in the cell's Edges.
            _field.GetCell(coords).AddItemAsEdge((IEdge) _item, edgeType);
            return _item;
        }

        public IItem AddAsChildTo(IParent parent)
        {
            // The item must implement IChildItem, or the cast throws before the parent is touched.
            parent.SetChild((IChildItem) _item);
            return _item;
        }
    }
}
