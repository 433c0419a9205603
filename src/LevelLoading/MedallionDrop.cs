/*
 * Medallion drop settings; its parsing adds nothing to the factor-based reading it inherits.
 */
using System;

namespace LevelLoading
{
    [Serializable]
    public class MedallionDrop : FactorsDrop
    {
        #region Methods

        public override void ReadFromJson(JsonObject.JSON jsonObject)
        {
            base.ReadFromJson(jsonObject);
        }

        #endregion
    }
}
