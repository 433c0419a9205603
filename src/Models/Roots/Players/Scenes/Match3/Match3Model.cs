/*
 * Groups the Match3 scene sub-models. Only Moves is serialized, under "moves"; tasks, score,
 * tutorials and field are readonly, created once and kept out of JSON.
 */
namespace Models.Roots.Players.Scenes.Match3
{
    using Models.Roots.Players.Scenes.Match3.Moves;
    using Newtonsoft.Json;

    public class Match3Model
    {
        [JsonIgnore]
        public readonly TasksModel Tasks = new TasksModel();

        [JsonIgnore]
        public readonly ScoreModel Score = new ScoreModel();

        [JsonProperty("moves")]
        public MovesModel Moves = new MovesModel();

        [JsonIgnore]
        public readonly TutorialsModel Tutorials = new TutorialsModel();

        [JsonIgnore]
        public readonly FieldModel Field = new FieldModel();
    }
}
