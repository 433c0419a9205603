/*
 * One compile-time constant, ADDITIONAL_REWARD, set to 900.
 */
namespace Windows.SecretOfferReward
{
	public static class SecretOfferRewardWindowConstants
	{
		public const int ADDITIONAL_REWARD = 900;
	}
}
