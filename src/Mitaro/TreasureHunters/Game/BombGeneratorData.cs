/*
 * Reads bomb generator settings from a level JSON object; only a type of "petard" fills the
 * fields, and any other type leaves them at their defaults. For each of six colors it reads a move
 * value and a chance from nested objects keyed by the color name. It then lays the positive
 * chances end to end as ranges on one scale.
 */
namespace Mitaro.TreasureHunters.Game
{
    using System;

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
        public bool IsInfinityCount;
        public int MaxOnField;
        public int[] BombMoves = new int[6];
        public float[] Chances = new float[6];
        private float _maxRange;
        private float[] _rangesMax = new float[6];
        private float[] _rangesMin = new float[6];
        private int _startAmountDestroyed;

        public BombGeneratorData(JsonObject.JSON json)
        {
            var globalType = json.ToString(TYPE_KEY);
            if(globalType == "petard")
            { 
                this.Step = json.ToInt(STEP_KEY);
                this.Coords = new ItemCoords(json.ToInt(COL_KEY), json.ToInt(ROW_KEY));
                this.MaxCount = json.ToInt(MAXCOUNT_KEY);
                this.IsInfinityCount = json.ToBoolean(INFINITY_KEY);
                this.MaxOnField = json.ToInt(MAX_ON_FIELD_KEY);
                this.Step = json.ToInt(STEP_KEY);
            
                for (int i = 0; i < this.BombMoves.Length; i++)
                {
                    this.BombMoves[i] = json.ToJSON(PETARDMOVES_KEY).ToInt($"petard_{Constants.COLOR_NAMES[i]}");
                }

                for (int i = 0; i < this.Chances.Length; i++)
                {
                    this.Chances[i] = json.ToJSON(FACTOR_KEY).ToFloat($"petard_{Constants.COLOR_NAMES[i]}");

                    // Colors with a zero or negative chance get no range and leave the running
                    // total unchanged; for chances 0.2, 0 and 0.5 the first color spans 0 to 0.2,
                    // the third spans 0.2 to 0.7, and the scale ends at 0.7.
                    if (this.Chances[i] > 0)
                    {
                        this._rangesMin[i] = this._maxRange;
                        this._rangesMax[i] = this._maxRange + this.Chances[i];
                        this._maxRange = this._rangesMax[i];
                    }
                }
            }
            
            this._startAmountDestroyed = 0;
        }
    }
}
