/*
 * Parses a season's "levels" array into LevelModel objects, either all of them into Levels or a
 * single one by index.
 */
using System;

namespace Match3.Models.Seasons
{
    [Serializable]
    public class SeasonModel 
    {
        public Levels.LevelModel[] Levels;
        
        public SeasonModel()
        {
        }

        public virtual void ReadFromJson(JsonObject.JSON jsonObject)
        {
            JsonObject.JSON[] levelJsonArray = jsonObject.ToArray<JsonObject.JSON>("levels");

            // Each call replaces Levels with a new array holding one entry per JSON element, in
            // the same order.
            Levels = new Levels.LevelModel[levelJsonArray.Length];
            for (int i = 0; i < Levels.Length; i++)
            {
                Levels[i] = new Levels.LevelModel();
                Levels[i].ReadFromJson(levelJsonArray[i]);
            }
        }

        /// <summary>
        /// Parses only the level at the given zero-based index and returns it without storing it in
        /// Levels; an index outside the array returns null.
        /// </summary>
        public Levels.LevelModel ReadCurrentLevel(JsonObject.JSON jsonObject, int index)
        {
            Levels.LevelModel levelModel = null;
            JsonObject.JSON[] levelJsonArray = jsonObject.ToArray<JsonObject.JSON>("levels");

            if (index >= 0 && index < levelJsonArray.Length)
            {
                levelModel = new Levels.LevelModel();
                levelModel.ReadFromJson(levelJsonArray[index]);                
            }

            return levelModel;
        }
    }
}
