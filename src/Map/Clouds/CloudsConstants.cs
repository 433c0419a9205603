/*
 * Names the reasons a clouds screen appears and the two cloud layers.
 */
namespace Map.Clouds
{
	public enum CloudsScreenType
	{
		NeedToCompleteSeason,
		NewVersionSoon
	}

	public enum CloudsType
	{
		Top,
		Bottom
	}
}
