/*
 * Parses one AppMetrica error text into its header, stack trace, history and replay sections. When
 * a replay is present, season, level and level type are read from its decompressed JSON.
 */
using System.Diagnostics;
using JsonObject;
using UnityEngine;

namespace Appmetrica
{
    [System.Serializable]
    public class ErrorData
    {
        public string Header;
        public string StackTrace;
        public string History;
        public string Replay;

        public int ReplaySeason;
        public int ReplayLevel;
        public LevelType ReplayLevelType;

        public bool IsMultiline;

        public ErrorData(JSON json)
        {
            string error = json.ToString("error").Replace("java.lang.Throwable: \n", string.Empty);

            // Text from the first nativeRender frame onward is dropped before the sections are
            // split.
            var nativeRenderIndex = error.IndexOf("at com.unity3d.player.UnityPlayer.nativeRender");

            if (nativeRenderIndex != -1)
            {
                error = error.Substring(0, nativeRenderIndex);
            }

            // Sections are read from last to first because ReadPart takes everything after a
            // header and cuts the string there. Example: "[Header]: A[StackTrace]: B[History]:
            // C[Replay]: D" yields Replay "D", then History "C", StackTrace "B" and Header "A".
            Replay = ReadPart(ref error, "[Replay]: ");
            History = ReadPart(ref error, "[History]: ");
            StackTrace = ReadPart(ref error, "[StackTrace]: ");
            Header = ReadPart(ref error, "[Header]: ").Replace("\n", string.Empty);

            if (!string.IsNullOrEmpty(Replay))
            {
                var decodedReplay = StringCompressor.Decompress(Replay);
                var replayJson = new JSON(decodedReplay);

                ReplayLevel = replayJson.ToInt("level");
                ReplaySeason = replayJson.ToInt("season");
                ReplayLevelType = (LevelType)replayJson.ToInt("level_type");
            }
        }

        /// <summary>
        /// Returns the text from after partHeader to the end and shortens errorString to what comes
        /// before it. A missing header returns empty and leaves errorString unchanged.
        /// </summary>
        private string ReadPart(ref string errorString, string partHeader)
        {
            var index = errorString.IndexOf(partHeader);
            if (index < 0)
            {
                return string.Empty;
            }
            string partString = errorString.Substring(index).Remove(0, partHeader.Length);
            errorString = errorString.Substring(0, index);
            return partString;
        }
    }
}
