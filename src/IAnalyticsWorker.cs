/// <summary>
/// Receives analytics objects one at a time for sending.
/// </summary>
public interface IAnalyticsWorker
{
	void SendObject(IAnalycicsObject @object);
}
