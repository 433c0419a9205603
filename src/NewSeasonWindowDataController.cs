/*
 * Exposes the saved new-season flag and season number. Each setter changes one field and
 * immediately writes the whole record.
 */
using Zenject;

public class NewSeasonWindowDataController : IInitializable
{
	NewSeasonDataHolder _dataHolder;

	public void Initialize()
	{
		// Both properties need the holder created here.
		_dataHolder = new NewSeasonDataHolder();
	}

	public bool NeedToShowNewSeasonWindow
	{
		get { return _dataHolder.Data.NeedToShowNewSeasonWindow; }
		set
		{
			_dataHolder.Data.NeedToShowNewSeasonWindow = value;
			_dataHolder.WriteData();
		}
	}

	public int SeasonNumber
	{
		get { return _dataHolder.Data.SeasonNumber; }
		set
		{
			_dataHolder.Data.SeasonNumber = value;
			_dataHolder.WriteData();
		}
	}
}
