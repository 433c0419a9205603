/*
 * Turns a tutorial step's operation, given either as a bare string or as a JSON object, into a
 * step type, plus, for the JSON form, the cells the operation targets.
 */
using System;

namespace Match3.Models.Seasons.Levels.Tutorials.Steps.Operations
{
    [Serializable]
    public class TutorialOperationModel
    {
        public TutorialStepType StepType;
        public CoordsGroup Cells;
      
        public TutorialOperationModel(string str)
        {
            // Only "info" is recognised; any other text leaves StepType at its default value, and
            // this form always leaves Cells null.
            switch (str)
            {
                case "info":
                    StepType = TutorialStepType.Next;
                    break;
            }
        }

        public TutorialOperationModel(JsonObject.JSON json)
        {
            string type = json.ToString("type");
            // A type not listed here keeps StepType's default value instead of raising an error.
            switch (type)
            {
                case "swap":
                    StepType = TutorialStepType.Swap;
                    break;
                case "click":
                    StepType = TutorialStepType.UseBonus;
                    break;
                case "wand":
                    StepType = TutorialStepType.SingleBonus;
                    break;
                case "hat":
                    StepType = TutorialStepType.LineBonus;
                    break;
                case "pot":
                    StepType = TutorialStepType.MixerBonus;
                    break;
                case "info":
                    StepType = TutorialStepType.Next;
                    break;
            }

            string cellsString = json.ToString("cells");
            // Always created; empty cells text gives a group with no coords.
            Cells = new CoordsGroup(cellsString);
        }
    }
}
