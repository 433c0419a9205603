/*
 * Reads a petard generator's settings from level JSON, including per-color move counts and spawn
 * factors. Positive factors are laid end to end as cumulative ranges.
 */
using System;
using JsonObject;

namespace Game
{
	[Serializable]
	public class BombGeneratorData : BaseGeneratorData
	{
		private const string TYPE_KEY = "type";
		private const string COL_KEY = "col";
		private const string ROW_KEY = "row";
		private const string MAXCOUNT_KEY = "maxCount";
		private const string FACTOR_KEY = "factor";
		private const string MAX_ON_FIELD_KEY = "maxOnField";
		private const string STEP_KEY = "step";
		private const string INFINITY_KEY = "infinityMaxCount";
		private const string PETARDMOVES_KEY = "petardMoves";

		public int Step;
		public int MaxCount;
		public int[] BombMoves = new int[6];
		public float[] Chances = new float[6];
		public bool IsInfinityCount;
		public int MaxOnField;

		private float[] _rangesMax = new float[6];
		private float[] _rangesMin = new float[6];
		private float _maxRange = 0;

		private int _startAmountDestroyed = 0;

		public BombGeneratorData(JSON json)
		{
			// Only a "petard" entry fills the fields; any other type leaves every value at its
			// default and every range at zero.
			if (json.ToString(TYPE_KEY) == "petard")
			{
				Step = json.ToInt(STEP_KEY);
				Coords = new ItemCoords(json.ToInt(COL_KEY), json.ToInt(ROW_KEY));
				MaxCount = json.ToInt(MAXCOUNT_KEY);
				IsInfinityCount = json.ToBoolean(INFINITY_KEY);
				MaxOnField = json.ToInt(MAX_ON_FIELD_KEY);
				Step = json.ToInt(STEP_KEY);
				for (int i = 0; i < BombMoves.Length; i++)
				{
					// Colors are looked up by index into Constants.COLOR_NAMES, so that array
					// needs at least six names.
					BombMoves[i] = json.ToJSON(PETARDMOVES_KEY).ToInt($"petard_{Constants.COLOR_NAMES[i]}");
				}

				for (int i = 0; i < Chances.Length; i++)
				{
					Chances[i] = json.ToJSON(FACTOR_KEY).ToFloat($"petard_{Constants.COLOR_NAMES[i]}");
					// A factor of zero or less gets no range and adds nothing to the total;
					// factors 0.5, 0, 1.5 give ranges 0–0.5, none, then 0.5–2.0, which leaves
					// _maxRange at 2.0.
					if (Chances[i] > 0)
					{
						_rangesMin[i] = _maxRange;
						_rangesMax[i] = _maxRange + Chances[i];
						_maxRange = _rangesMax[i];
					}
				}
			}

			_startAmountDestroyed = 0;
		}
	}
}
