using System;

namespace LevelLoading
{
    /// <summary>
    /// Базовый класс для мешок/бомба/капля/медальон
    /// </summary>
    [Serializable]
    public class BaseDrop
    {
        #region Constants

        /// <summary>
        /// Использовать мешок
        /// </summary>
        private const string ABILITY_KEY = "ability";

        /// <summary>
        /// Входные данные
        /// </summary>
        private const string TARGETINPUTS_KEY = "targetInputs";

        /// <summary>
        /// Шаг перемещения
        /// </summary>
        private const string STEP_KEY = "step";

        /// <summary>
        /// Максимумальное количество объектов на поле
        /// </summary>
        private const string MAXONFIELD_KEY = "maxOnField";

        /// <summary>
        /// Максимальные кол-во срабатываний
        /// </summary>
        private const string MAX_KEY = "max";

        /// <summary>
        /// Факторы вероятности формк
        /// </summary>
        private const string FACTORS_KEY = "factors";

        #endregion

        #region Members
        /// <summary>
        /// Доступен
        /// </summary>
        public bool ability;

        /// <summary>
        /// Входные данные
        /// </summary>
        public bool[] targetInputs;
        /// <summary>
        /// Шаг перемещения
        /// </summary>
        public int step;

        /// <summary>
        /// Максимальное количество объектов на поле
        /// </summary>
        public int maxOnField;

        /// <summary>
        /// Максимумальное количество срабатываний
        /// </summary>
        public int max;

        #endregion

        /// <summary>
        /// targetInputs always has nine slots, so readers can index 0..8 without a length check
        /// even when the JSON has no "targetInputs".
        /// </summary>
        public BaseDrop()
        {
            targetInputs = new bool[9];
        }

        #region Methods

        public virtual void ReadFromJson(JsonObject.JSON jsonObject)
        {
            // Missing keys are left to the JSON helpers; each scalar field is overwritten on every
            // read.
            ability = jsonObject.ToBoolean(ABILITY_KEY);
            step = jsonObject.ToInt(STEP_KEY);
            maxOnField = jsonObject.ToInt(MAXONFIELD_KEY);
            max = jsonObject.ToInt(MAX_KEY);

            // Only as many slots as the array holds are overwritten, starting at index 0; the rest
            // keep their earlier values (false after construction). Array.Copy throws if the array
            // holds more than the nine slots set in the constructor.
            var input = jsonObject.ToArray<bool>(TARGETINPUTS_KEY);
            if (input != null)
            {
                Array.Copy(input, targetInputs, input.Length);
            }
        }

        #endregion
    }
}
