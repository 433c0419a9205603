/*
 * Groups a fixed number of levels and saves them as one JSON array under "levels". Its JSON
 * methods pass each level to that level's own ReadFromJson or ToJsonObject.
 */
using JsonObject;

namespace PlayerData
{
	public class Season
	{
		public Level[] Levels;
		private const string LEVELS_KEY = "levels";
		
		public Season (int levelsCount)
		{
			Levels = new Level[levelsCount];
			for (int i = 0; i < Levels.Length; i++)
			{
				Levels[i] = new Level();
			}

		}
		
		public virtual void ReadFormJson(JSON inputJson)
		{
			var levelsJson = inputJson.ToArray<JSON>(LEVELS_KEY);
			// Reads only as many entries as both arrays share. For example, with 20 levels and 25
			// stored entries it reads 20. Levels with no stored entry keep their current values.
			var length = Levels.Length < levelsJson.Length ? Levels.Length : levelsJson.Length;
			for (int i = 0; i < length; i++)
			{
				Levels[i].ReadFromJson (levelsJson [i]);
			}
		}
		
		public virtual JSON ToJsonObject()
		{
			var result = new JSON();
			var levelsJSON = new JSON[Levels.Length];
			for (int i = 0; i < Levels.Length; i++)
			{
				levelsJSON[i] = Levels[i].ToJsonObject ();
			}

			result.fields.Add (LEVELS_KEY, levelsJSON);

			return result;
		}
	}
}
