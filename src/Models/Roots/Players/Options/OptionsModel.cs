/*
 * Holds player settings; the language defaults from the device language at construction and is
 * overwritten by any saved value, while music and sound start on.
 */
using Localizations;
using Newtonsoft.Json;

namespace Models.Roots.Players.Options
{
	public class OptionsModel : ModelNode
	{
		public OptionsModel()
		{
			this.Language = Localization.ChooseDefaultLanguage(UnityEngine.Application.systemLanguage);
		}
		
		#region Json

		[JsonProperty("language_2")]
		public LanguageId Language;
		
		[JsonProperty("music")]
		public bool Music = true;

		[JsonProperty("sound")]
		public bool Sound = true;
		
		#endregion
	}
}
