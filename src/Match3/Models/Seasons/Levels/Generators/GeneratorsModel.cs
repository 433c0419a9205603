/*
 * Collects a level's cell generators, sorted by kind into separate lists. ReadFromJson walks the
 * "generators" array and passes each entry, by its "type" string, to the matching model's JSON
 * constructor. It checks "generators_base" first to pick which owl model "bird_new" entries
 * become. WriteToJson rebuilds the array from the models' own ToJson output, grouped by list
 * rather than in the order the entries were read.
 */
using System.Collections.Generic;
using SpinnerGroupData = Game.SpinnerGroupData;
using Match3.Models.Seasons.Levels.Generators.Cells.Classic.Bugs;
using Match3.Models.Seasons.Levels.Generators.Cells.Classic.Chancable.Cats;
using Match3.Models.Seasons.Levels.Generators.Cells.Classic.Chancable.Owls.V1;
using Match3.Models.Seasons.Levels.Generators.Cells.Classic.Chancable.Owls.V2;
using Match3.Models.Seasons.Levels.Generators.Cells.Classic.Chancable.Owls.V3;
using Match3.Models.Seasons.Levels.Generators.Cells.Classic.Chancable.Parrots;

namespace Match3.Models.Seasons.Levels.Generators
{
    public class GeneratorsModel
    {
        private const string GENERATORS_KEY = "generators";

        private const string GENERATORS_BASE_KEY = "generators_base";

        public readonly List<BugGeneratorModel> BugsGenerators = new List<BugGeneratorModel>();
        public readonly List<CatsCellGeneratorModel> CatsGenerators = new List<CatsCellGeneratorModel>();
        public readonly List<ParrotsGeneratorModel> ParrotGenerators = new List<ParrotsGeneratorModel>();

        public readonly List<OwlsGeneratorV1Model> OwlsGeneratorsV1 = new List<OwlsGeneratorV1Model>();
        public readonly List<OwlsGeneratorsV2Model> OwlGeneratorsV2 = new List<OwlsGeneratorsV2Model>();
        public readonly List<OwlsGeneratorsV3Model> OwlGeneratorsV3 = new List<OwlsGeneratorsV3Model>();

        /// <summary>
        /// Neither ReadFromJson nor WriteToJson touches this list.
        /// </summary>
        public List<SpinnerGroupData> Spinners = new List<SpinnerGroupData>();

        /// <summary>
        /// Appends to the lists without clearing them, so reading twice into one instance keeps the
        /// first read's generators as well.
        /// </summary>
        public void ReadFromJson(JsonObject.JSON json)
       {
            var owlsV3 = false;
            // The flag becomes true only when "generators_base" exists and has a "bird_new" field.
            var baseJson = json.ToJSON(GENERATORS_BASE_KEY);
            if(baseJson != null)
                if (baseJson.fields.ContainsKey("bird_new"))
                    owlsV3 = true;

            var generatorsJsons = json.ToArray<JsonObject.JSON>(GENERATORS_KEY);

            for (var i = 0; i < generatorsJsons.Length; i++)
            {
                switch (generatorsJsons[i].ToString("type"))
                {
                    case "bird":
                        OwlsGeneratorsV1.Add(new OwlsGeneratorV1Model(generatorsJsons[i]));
                        break;
                    case "elf":
                        BugsGenerators.Add(new BugGeneratorModel(generatorsJsons[i]));
                        break;
                    // Both type names build the same cats model.
                    case "yeti":
                    case "gremlin":
                        CatsGenerators.Add(new CatsCellGeneratorModel(generatorsJsons[i]));
                        break;
                    case "elf_girl":
                        ParrotGenerators.Add(new ParrotsGeneratorModel(generatorsJsons[i]));
                        break;
                    case "bird_new":
                        // With the flag set, "bird_new" entries become V2 models; otherwise they
                        // become V3 models.
                        if (owlsV3)
                            OwlGeneratorsV2.Add(new OwlsGeneratorsV2Model(generatorsJsons[i]));
                        else
                        {
                            OwlGeneratorsV3.Add(new OwlsGeneratorsV3Model(generatorsJsons[i]));
                        }

                        break;
                    // Unknown types are logged and skipped, so the rest of the array still loads.
                    default:
                        Log.Info("[Parse level Error]: Unexpected type: " + generatorsJsons[i].ToString("type"), LogContext.Default);
                        break;
                }
            }
        }

        /// <summary>
        /// Output order is bugs, parrots, cats, then V3 owls; OwlsGeneratorsV1, OwlGeneratorsV2 and
        /// Spinners are not written, and "generators_base" is not set.
        /// </summary>
        public void WriteToJson(JsonObject.JSON json)
        {
            var generators = new List<JsonObject.JSON>();

            BugsGenerators.ForEach(g => generators.Add(g.ToJson()));
            ParrotGenerators.ForEach(g => generators.Add(g.ToJson()));
            CatsGenerators.ForEach(g => generators.Add(g.ToJson()));
            OwlGeneratorsV3.ForEach(g => generators.Add(g.ToJson()));

            json.fields.Add(GENERATORS_KEY, generators.ToArray());
        }
    }
}
