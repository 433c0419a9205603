/*
 * Saves the current level as JSON text at a path chosen in a save dialog. Levels that have no
 * tasks are refused with an error.
 */
using JsonObject;
using LevelEditor.Messages;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LevelEditor.Menu
{
    public class SaveJsonButton : MonoBehaviour
    {
        private void OnClick()
        {
            if (LevelManager.Level.Tasks.LevelTasks.Count == 0)
            {
                MessagesManager.ShowError("Необходимо как минимум одно задание на уровне", 2.0f);
                return;
            }

            JSON serializedObject = LevelManager.Level.ToJson();

            var path = SFB.StandaloneFileBrowser.SaveFilePanel("Save Json", string.Empty, string.Empty, "json");
            // A null or empty path writes nothing. A write failure is written to the console and
            // rethrown, and the success message is then skipped.
            if (!string.IsNullOrEmpty(path))
            {
                try
                {
                    System.IO.File.WriteAllText(path, serializedObject.serialized);
                    MessagesManager.ShowSuccess("Json успешно сохранен", 2.0f);
                }
                catch (System.Exception e)
                {
                    System.Console.WriteLine(e);
                    throw;
                }
            }
        }
    }
}
