/*
 * Contract for a component that accepts analytics events for sending.
 */
namespace Mitaro.TreasureHunters.Analytics
{
	public interface IAnalyticsWorker
	{
		void SendObject(IAnalyticsEvent @object);
	}
}
