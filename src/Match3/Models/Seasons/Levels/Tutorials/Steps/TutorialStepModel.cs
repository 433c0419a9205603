/*
 * Reads one tutorial step from JSON: the hero message and placement strings, optional visible
 * cells, a show-targets flag and an optional operation. ReadFromJson fills the instance's fields
 * and returns the same instance, so it can be chained after the constructor.
 */
using System;
using Match3.Models.Seasons.Levels.Tutorials.Steps.Operations;

namespace Match3.Models.Seasons.Levels.Tutorials.Steps
{
    [Serializable]
    public class TutorialStepModel
    {
        public string SocialMessageId;
        public string SocialHeroPosition;
        public string SocialHeroLocation;
        public CoordsGroup VisibleCells;
        public bool ShowTargets;
        public TutorialOperationModel Operation;

        public TutorialStepModel()
        {
        }

        public TutorialStepModel ReadFromJson(JsonObject.JSON json)
        {
            SocialMessageId = json.ToString("message");
            SocialHeroLocation = json.ToString("hero_location");
            SocialHeroPosition = json.ToString("hero_position");
            // VisibleCells stays null when the key is absent, which callers must treat differently
            // from an empty group.
            if (json.fields.ContainsKey("visible_cells"))
            {
                string cellsString = json.ToString("visible_cells");
                VisibleCells = new CoordsGroup(cellsString);
            }
            ShowTargets = json.ToBoolean("show_targets");
            if (json.fields.ContainsKey("operation"))
            {
                // The operation may be a nested object or a plain string, and each form goes to
                // its own TutorialOperationModel constructor; any other value leaves Operation
                // null.
                if (json.fields["operation"] is JsonObject.JSON)
                {
                    Operation = new TutorialOperationModel(json.ToJSON("operation"));
                }
                else if (json.fields["operation"] is String)
                {
                    Operation = new TutorialOperationModel(json.ToString("operation"));
                }
            }
            return this;
        }
    }
}
