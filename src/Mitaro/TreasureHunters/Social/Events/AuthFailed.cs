/*
 * Carries the text of an authentication failure; the private setter fixes it at construction.
 */
namespace Mitaro.TreasureHunters.Social.Events
{
	public class AuthFailed
	{
		public AuthFailed(string text)
		{
			Text = text;
		}

		public string Text { get; private set; }
	}
}
