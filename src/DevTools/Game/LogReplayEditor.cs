/*
 * Logs the injected replay saver's serialized actions, compressed with StringCompressor, through
 * Log.Info with the default log context.
 */
using UnityEngine;
using Utils;
using Zenject;

namespace DevTools.Game
{
    public class LogReplayEditor : MonoBehaviour
    {
        [Inject] private readonly global::Game.Replay.IReplaySaver _replaySaver;
        
        private void OnLogButtonClick()
        {
            Log.Info(StringCompressor.Compress(_replaySaver.GetSerializedActions()), LogContext.Default);
        }
    }
}
