/*
 * Lets the user pick a JSON file, loads it in a coroutine and makes it the current level,
 * restarting the edit history from that level.
 */
using System.Collections;
using JsonObject;
using LevelEditor.History;
using LevelEditor.Messages;
using Match3.Models.Seasons.Levels;
using UnityEngine;
using Utils.Extensions.Coroutines;
using Zenject;

namespace LevelEditor.Menu
{
    public class OpenButton : MonoBehaviour
    {
        [Inject] private readonly HistoryManager _historyManager;
        
        private void OnClick()
        {
            var path = SFB.StandaloneFileBrowser.OpenFilePanel("Open Json", string.Empty, "json", false);
            // An empty result array loads nothing. Otherwise the first chosen path is turned into
            // an absolute URI for the WWW loader.
            if (path.Length > 0)
            { 
                CoLoad(new System.Uri(path[0]).AbsoluteUri).Execute(this);
            }
        }

        private IEnumerator CoLoad(string url)
        {
            var loader = new WWW(url);
            yield return loader;
            var level = new LevelModel();
            try
            {
                // History is cleared before parsing, and a step is added only after the new level
                // is set, so the loaded level becomes the first history step. A parse error is
                // written to the console and rethrown, leaving the history cleared.
                _historyManager.ClearHistory();
                level.ReadFromJson(new JSON(loader.text));
                LevelManager.Level = level;
                _historyManager.AddStep();
                MessagesManager.ShowSuccess("Json успешно загружен", 2.0f);

            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e);
                throw;
            }
        }
    }
}
