/*
 * Contract for returning the collected history as one compressed string.
 */
namespace History
{
	public interface IHistoryCollector
	{
		string GetCompressedHistory();
	}
}
