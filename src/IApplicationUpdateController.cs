/// <summary>
/// Read-only update status (current and new versions as strings, a changes message and two
/// availability flags), together with actions that fetch server data, open the market and record
/// when the update window was shown.
/// </summary>
public interface IApplicationUpdateController
{
	bool IsUpdateAvailable
	{
		get;
	}

	string CurrentVersion
	{
		get;
	}

	string NewVersion
	{
		get;
	}

	string ChangesMessage
	{
		get;
	}

	bool IsApplicationUpdateWindowAvailable
	{
		get;
	}

	void TryToGetDataFromServer();

	void OpenMarket(ApplicationUpdateCallReason callReason);

	void SendEventIfUpdatedFromApplication();

	void ResetSavedMarketData();

	void WriteLastShowTimeForUpdateWindow();
}
