/// <summary>
/// Lists five super types, numbered from zero in declared order.
/// </summary>
public enum SuperType
{
	Simple,
	LongHorizontal,
	LongVertical,
	Cross,
	SuperLong
}
