/*
 * Collects a tutorial's steps by reading each JSON step in order.
 */
using System;
using System.Collections.Generic;
using Match3.Models.Seasons.Levels.Tutorials.Steps;

namespace Match3.Models.Seasons.Levels.Tutorials
{
    [Serializable]
    public class TutorialModel
    {
        public List<TutorialStepModel> Steps = new List<TutorialStepModel>();

        public TutorialModel()
        {
        }

        public void ReadFromJson(List<JsonObject.JSON> steps)
        {
            // Appends to Steps without clearing, so reading twice doubles the list.
            steps.ForEach(s =>
            {
                var step = new TutorialStepModel().ReadFromJson(s);
                Steps.Add(step);
            });
        }
    }
}
