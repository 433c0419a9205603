using System.Collections.Generic;
using Game;

// The game's own code, written from its callers: the tasks a stone eater asks for, in order.
public class StoneEaterData : BaseItemData
{
    public List<string> Tasks;

    public StoneEaterData(List<string> tasks)
    {
        ItemType = ItemType.StoneEater;
        Tasks = tasks;
    }
}
