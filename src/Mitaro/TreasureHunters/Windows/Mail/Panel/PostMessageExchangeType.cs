/*
 * Message directions: Request is 0 and Response is 1.
 */
namespace Mitaro.TreasureHunters.Windows.Mail.Panel {
	public enum PostMessageExchangeType {
		Request,
		Response
	}
}
