/*
 * Exposes static open-file, open-folder and save-file panels that forward to a platform wrapper
 * held in a static field. The string-extension overloads wrap a single extension into a
 * one-element filter array, or pass null when none is given, then call the ExtensionFilter
 * overloads.
 */
using System.IO;

namespace SFB {
    //
    // Extension for the file save and open panels
    //
    public struct ExtensionFilter {

        public string Name;
        public string[] Extensions;

        /// <summary>
        /// Because of params, new ExtensionFilter("Images", "png", "jpg") stores a two-element
        /// Extensions array.
        /// </summary>
        public ExtensionFilter(string filterName, params string[] filterExtensions) {
            Name = filterName;
            Extensions = filterExtensions;
        }
    }

    public class StandaloneFileBrowser {

        /// <summary>
        /// Every panel call forwards its arguments to this wrapper unchanged.
        /// </summary>
        private static IStandaloneFileBrowser _platformWrapper;

        static StandaloneFileBrowser() {
        }

        #region public API

        //
        // Open File Dialog
        //
        public static string[] OpenFilePanel(string title, string directory, string extension, bool multiselect) {
            // For example, "txt" becomes one filter with an empty name and Extensions {"txt"},
            // while null or "" yields null, so no filter is passed.
            var extensions = string.IsNullOrEmpty(extension) ? null : new [] { new ExtensionFilter(string.Empty, extension) };
            return OpenFilePanel(title, directory, extensions, multiselect);
        }

        public static string[] OpenFilePanel(string title, string directory, ExtensionFilter[] extensions, bool multiselect) {
            return _platformWrapper.OpenFilePanel(title, directory, extensions, multiselect);
        }
 
        public static string[] OpenFolderPanel(string title, string directory, bool multiselect) {
            return _platformWrapper.OpenFolderPanel(title, directory, multiselect);
        }

        //
        // SaveFilePanel()
        //
        public static string SaveFilePanel(string title, string directory, string defaultName, string extension) {
            var extensions = string.IsNullOrEmpty(extension) ? null : new [] { new ExtensionFilter(string.Empty, extension) };
            return SaveFilePanel(title, directory, defaultName, extensions);
        }

        public static string SaveFilePanel(string title, string directory, string defaultName, ExtensionFilter[] extensions) {
            return _platformWrapper.SaveFilePanel(title, directory, defaultName, extensions);
        }

        #endregion
    }

}
