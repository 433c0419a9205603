/*
 * Shows the text of a file picked in an open-file panel in a UI Text. Start wires the button click
 * to the panel, and a coroutine reads the first chosen path.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using SFB;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Button))]
public class CanvasSampleOpenFileText : MonoBehaviour, IPointerDownHandler
{
    public bool Multiselect = false;
    public Text output;
    public string Title = string.Empty;
    public string FileName = string.Empty;
    public string Directory = string.Empty;
    public string Extension = string.Empty;

    public void OnPointerDown(PointerEventData eventData)
    {
    }

    void Start()
    {
        var button = GetComponent<Button>();
        button.onClick.AddListener(OnClick);
    }

    private void OnClick()
    {
        var paths = StandaloneFileBrowser.OpenFilePanel(Title, Directory, Extension, Multiselect);
        if (paths.Length > 0)
        {
            // Only the first path is read, even with Multiselect set; Uri turns the local path
            // into a file URI that WWW can load.
            StartCoroutine(OutputRoutine(new System.Uri(paths[0]).AbsoluteUri));
        }
    }

    private IEnumerator OutputRoutine(string url)
    {
        var loader = new WWW(url);
        yield return loader;
        output.text = loader.text;
    }
}
