using System.Collections.Generic;
using System.Linq;
using Match3.Items;
using Match3.Items.Properties;

namespace Match3.Advising
{
    using ISelectable = global::Match3.Items.Properties.ISelectable;

    /// <summary>
    /// Shows the player a move: the items given pulse their hint, and the hint of the move shown
    /// before stops.
    /// </summary>
    public class Adviser
    {
        private readonly List<ISelectable> _advisedItems = new List<ISelectable>();

        public void GiveAdvice(List<IItem> items)
        {
            _advisedItems.ForEach(item => item.StopAdvice());
            _advisedItems.Clear();

            _advisedItems.AddRange(items.OfType<ISelectable>());
            _advisedItems.ForEach(item => item.StartAdvice());
        }
    }
}
