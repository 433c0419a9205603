using Game;

// The game's own code, written from its callers: the field generator puts a SpinnerCell under
// each cell of a spinner that the level marks ("spinnerCell"); the spinner's turning comes from
// the level's spinner groups.
public class SpinnerCellData : BaseItemData
{
    public SpinnerCellData()
    {
        ItemType = ItemType.SpinnerCell;
    }
}
