namespace Mitaro.TreasureHunters.Map {
	/// <summary>
	/// Tells the map scene what to do on entry; None means just show the map.
	/// </summary>
	public enum MapEntryMode {
		None,
		MoveToNextLevelAndStart,                                                                    // Двигаем карту к следующему уровню и запускаем его
		SwitchToNextSeason,                                                                         // Меняем сезон на следующий
		MoveToNextLevelButDontStart,
	}
}
