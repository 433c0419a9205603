/*
 * Opens file or folder panels that return string arrays, with an option for multiselect, and a
 * save panel that returns one string. Extension filters apply only to the file panels.
 */
using UnityEngine;

namespace SFB
{
	public interface IStandaloneFileBrowser
	{
		string[] OpenFilePanel(string title, string directory, ExtensionFilter[] extensions, bool multiselect);
		string[] OpenFolderPanel(string title, string directory, bool multiselect);
		string SaveFilePanel(string title, string directory, string defaultName, ExtensionFilter[] extensions);
	}
}
