using System;
using Game;

namespace LevelLoading
{
    [Serializable]
    public class SpiritDrop : FactorsDrop
    {
        /// <summary>
        /// Ходы до перемещения
        /// </summary>
        private const string SPIRIT_MOVES_KEY = "spiritMoves";

        /// <summary>
        /// Количество ходов до перемещения в дупло.
        /// </summary>
        public int spiritMoves;

        #region Methods

        /// <summary>
        /// The base fields are read first, then the spirit's move count from the same object.
        /// </summary>
        public override void ReadFromJson(JsonObject.JSON jsonObject)
        {
            base.ReadFromJson(jsonObject);
            spiritMoves = jsonObject.ToInt(SPIRIT_MOVES_KEY);
        }

        #endregion
    }
}
