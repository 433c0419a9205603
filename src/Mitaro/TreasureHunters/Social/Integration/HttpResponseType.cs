/*
 * Request outcomes: Success 0, Error 1, Timeout 2.
 */
namespace Mitaro.TreasureHunters.Social.Integration {
	public enum HttpResponseType {
		Success, Error, Timeout
	}
}
