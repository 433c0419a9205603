using System;
using System.Collections.Generic;
using System.Linq;
using DrareRen.Match3;
using Match3.Models.Seasons.Levels.Drops;

namespace Match3.Models.Seasons.Levels.Generators.Cells.Classic.Chancable.Cats
{
    using ChanceData = global::Match3.Models.Seasons.Levels.Drops.ChanceData;
    using CatType = global::DrareRen.Match3.CatType;

    /// <summary>
    /// The cat spawner ("yeti"/"gremlin"). The level file keys the weights of its "factor" object by
    /// the CatType's number ("1" a silver cat, "2" a golden one); Chances holds the CatType names.
    /// </summary>
    [Serializable]
    public class CatsCellGeneratorModel : ChanceGeneratorModel
    {
        public CatsCellGeneratorModel()
        {
        }

        public CatsCellGeneratorModel(JsonObject.JSON json) : base(json)
        {
        }

        public override JsonObject.JSON ToJson()
        {
            var json = base.ToJson();

            json.fields.Add("type", "yeti");

            return json;
        }

        protected override void ConvertSubtypesToInternal()
        {
            foreach (var item in Chances)
                item.SubType = ((CatType) int.Parse(item.SubType)).ToString();
        }

        protected override List<ChanceData> ConvertSubtypesToExternal()
        {
            return Chances
                .Select(c => new ChanceData(((int) (CatType) Enum.Parse(typeof(CatType), c.SubType)).ToString(), c.Chance))
                .ToList();
        }
    }
}
