/*
 * Reads a bug generator's settings from level JSON: the cell, the spawn step, the total and
 * on-field caps, the infinite-supply flag, and whether to stop once the bug task is complete.
 */
using System;
using JsonObject;

namespace Game
{
	[Serializable]
	public class BugGeneratorData : BaseGeneratorData
	{
		private const string TYPE_KEY = "type";
		private const string COL_KEY = "col";
		private const string ROW_KEY = "row";
		private const string MAXCOUNT_KEY = "maxCount";
		private const string MAX_ON_FIELD_KEY = "maxOnField";
		private const string STEP_KEY = "step";
		private const string INFINITY_KEY = "infinityMaxCount";
		private const string TARGET_STOP_KEY = "targetStop";

		public int Step;
		public int MaxCount;
		public bool IsInfinityCount;
		public int MaxCountOnField;
		public bool StopGenerateIfTaskComplete;

		public BugGeneratorData(JSON json)
		{
			// Only an "elf" entry fills the fields; otherwise every value, including Coords, stays
			// at its default.
			if (json.ToString(TYPE_KEY) == "elf")
			{
				Step = json.ToInt(STEP_KEY);
				Coords = new ItemCoords(json.ToInt(COL_KEY), json.ToInt(ROW_KEY));
				MaxCount = json.ToInt(MAXCOUNT_KEY);
				IsInfinityCount = json.ToBoolean(INFINITY_KEY);
				MaxCountOnField = json.ToInt(MAX_ON_FIELD_KEY);
				Step = json.ToInt(STEP_KEY);
				StopGenerateIfTaskComplete = json.ToBoolean(TARGET_STOP_KEY);
			}
		}
	}
}
