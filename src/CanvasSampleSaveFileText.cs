/*
 * Writes a fixed sample string to a path chosen in a save panel when the attached button is
 * clicked; a null or empty path writes nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using SFB;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Button))]
public class CanvasSampleSaveFileText : MonoBehaviour, IPointerDownHandler
{
    public string Title = string.Empty;
    public string Directory = string.Empty;
    public string FileName = string.Empty;
    public string Extension = string.Empty;
    private string _data = "Example text created by StandaloneFileBrowser";

    public void OnPointerDown(PointerEventData eventData)
    {
    }

    void Start()
    {
        var button = GetComponent<Button>();
        button.onClick.AddListener(OnClick);
    }

    public void OnClick()
    {
        var path = StandaloneFileBrowser.SaveFilePanel(Title, Directory, FileName, Extension);
        if (!string.IsNullOrEmpty(path))
        {
            // _data is set only by its initializer in this class, so every save writes the same
            // text and replaces any existing file.
            System.IO.File.WriteAllText(path, _data);
        }
    }
}
