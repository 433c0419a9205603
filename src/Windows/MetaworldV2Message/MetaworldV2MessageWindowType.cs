/*
 * Lists message window variants; NotEnoughCrystals is the only one.
 */
namespace Windows.MetaworldV2Message
{
	public enum MetaworldV2MessageWindowType
	{
		NotEnoughCrystals
	}
}
