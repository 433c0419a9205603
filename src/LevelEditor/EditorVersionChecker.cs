/*
 * Compares the running level editor version with a version text downloaded from a fixed address
 * and shows an info message when they differ.
 */
namespace LevelEditor
{
    using System.Collections;
    using LevelEditor.Messages;
    using UnityEngine;
    using Zenject;

    public class EditorVersionChecker : IInitializable
    {
        private const string URL = "https://static.example/treasure_hunters_static/level_editor_version.txt";

        public EditorVersionChecker() { }

        public void Initialize()
        {
        }
        
        private IEnumerator CoCheckVersion()
        {
            // Polls once a second until the network is reachable, so the request is sent only once
            // a connection exists.
            while(Application.internetReachability == NetworkReachability.NotReachable)
            {
                yield return new WaitForSeconds(1.0f);
            }

            var www = new WWW(URL);
            yield return www;
            // A download error is only logged and ends the check with no message shown.
            if (!string.IsNullOrEmpty(www.error))
            {
                Log.Info(www.error);
                yield break;
            }
            
            var version = www.text;
            // The comparison is exact and case-sensitive, so any extra whitespace in the
            // downloaded text counts as a different version.
            if (!string.Equals(version, ApplicationInfo.LevelEditorVersion))
            {
                MessagesManager.ShowInfo($"Текущая версия - {ApplicationInfo.LevelEditorVersion}, последняя версия - {version}", 4);
            }
        }
    }
}
