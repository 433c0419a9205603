/// <summary>
/// A BasePersonNode subtype with no members of its own; MiniTopChampion columns and MiniTopItem
/// derive from it.
/// </summary>
public class BaseMiniTopItem : BasePersonNode
{

}
