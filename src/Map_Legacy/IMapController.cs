namespace Map_Legacy
{
	/// <summary>
	/// Интерфейс контроллера карты.
	/// </summary>
	public interface IMapController
	{
		void SetSeason(int season);
		/// <summary>
		/// The default true is compiled into call sites; changing it needs callers recompiled.
		/// </summary>
		void UpdateMap(bool isSetupMapMover = true);
		void ResetLastPlayedLevelData();
	}
}
