using System;

namespace LevelLoading
{
    [Serializable]
    public class BombDrop : FactorsDrop
    {
        /// <summary>
        /// Ходы до взрыва 
        /// </summary>
        private const string PETARD_MOVES_KEY = "petardMoves";

        /// <summary>
        /// Количество ходов до взрыва бомбы.
        /// </summary>
        public int petardMoves;

        #region Methods

        /// <summary>
        /// The base fields are read first, then the bomb's move count from the same object.
        /// </summary>
        public override void ReadFromJson(JsonObject.JSON jsonObject)
        {
            base.ReadFromJson(jsonObject);
            petardMoves = jsonObject.ToInt(PETARD_MOVES_KEY);
        }

        #endregion
    }
}
