/*
 * Player-prefs record holding the install time, stamped with local time at construction, and a
 * games count.
 */
using System;

namespace Mitaro.TreasureHunters.App {
	[JsonField(34)]
	public class ApplicationData : IPlayerPrefsData {
		[JsonField(34)]
		public string InstallTime;
		[JsonField(34)]
		public int GamesCount;

		public ApplicationData() {
			InstallTime = DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss");
		}
	}
}
