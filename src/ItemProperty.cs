/// <summary>
/// The values skip 2 and 6: Selectable is 3, Flareable 7 and SubstrateBlocker 10.
/// </summary>
public enum ItemProperty
{
	Movable,
	Colorable,
	Selectable = 3,
	Targetable,
	Superable,
	Flareable = 7,
	Hintable,
	Mixerable,
	SubstrateBlocker
}
