/*
 * Turns reported error strings into structured ErrorData and keeps them grouped by header in a
 * ScriptableObject. ErrorData strips a leading throwable line and drops everything from the Unity
 * native render frame onward. It then cuts the tagged sections off the end of the string. The
 * database exposes its data through a static property, which works only after Initialize has
 * stored the asset as the instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Mitaro.TreasureHunters.Appmetrica
{
    [Serializable]
    public class ErrorData
    {
        public string Header;
        public string StackTrace;
        public string History;
        public string Replay;
        public bool IsMultiline;

        public ErrorData(JsonObject.JSON json)
        {
            var errorString = json.ToString("error").Replace("java.lang.Throwable: \n", string.Empty);
            
            var nativeRenderStringIndex = errorString.IndexOf("at com.unity3d.player.UnityPlayer.nativeRender");
            if (nativeRenderStringIndex != -1)
                errorString = errorString.Substring(0, nativeRenderStringIndex);

            // Sections are read from last to first, because ReadPart truncates the string at each
            // tag it finds. For '[Header]: H\n[StackTrace]: S[History]: Y[Replay]: R', Replay
            // becomes 'R', then History 'Y' and StackTrace 'S', and Header becomes 'H' once its
            // newline is removed.
            Replay = ReadPart(ref errorString, "[Replay]: ");
            History = ReadPart(ref errorString, "[History]: ");
            StackTrace = ReadPart(ref errorString, "[StackTrace]: ");
            Header = ReadPart(ref errorString, "[Header]: ").Replace("\n", string.Empty);
        }

        private string ReadPart(ref string errorString, string partHeader)
        {
            // A missing tag yields an empty string and leaves errorString unchanged.
            var index = errorString.IndexOf(partHeader);
            if (index < 0)
                return string.Empty;

            var newString = errorString.Substring(index).Remove(0, partHeader.Length);
            errorString = errorString.Substring(0, index);
            return newString;
        }
    }

    [Serializable]
    public class GroupErrorData
    {
        public string Header;
        public List<ErrorData> Errors = new List<ErrorData>();
        public bool IsShow;

        public GroupErrorData(string header, List<ErrorData> errors)
        {
            Header = header;
            Errors = errors;
        }
    }

    public class AppmetricaErrorsDatabase: ScriptableObject
    {
        private static AppmetricaErrorsDatabase instance;

        public AppmetricaErrorsData data;
        [Serializable]
        public class AppmetricaErrorsData
        {
            public List<GroupErrorData> Errors = new List<GroupErrorData>();
        }

        public static AppmetricaErrorsData Data
        {
            get => instance.data;
            private set => instance.data = value;
        }
    
        public void Initialize()
        {
            instance = this;
        }
    }
}
