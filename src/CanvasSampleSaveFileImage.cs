/*
 * Saves a generated 100x100 solid red PNG to a path chosen in a save panel when the button is
 * clicked. Awake builds and encodes the image once, so every click writes the same cached bytes
 * and no texture stays alive afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using SFB;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Button))]
public class CanvasSampleSaveFileImage : MonoBehaviour, IPointerDownHandler
{
    private byte[] _textureBytes;
    public string Title = string.Empty;
    public string Directory = string.Empty;
    public string FileName = string.Empty;
    public string Extension = string.Empty;

    void Awake()
    {
        var width = 100;
        var height = 100;
        var texture = new Texture2D(width, height, TextureFormat.RGB24, false);

        for (int i = 0; i < width; ++i)
        {
            for (int j = 0; j < height; ++j)
            {
                texture.SetPixel(i, j, Color.red);
            }
        }
        // Apply commits the SetPixel writes before encoding; the texture is then destroyed because
        // only the PNG bytes are kept.
        texture.Apply();
        _textureBytes = texture.EncodeToPNG();
        Destroy(texture);
    }
    public void OnPointerDown(PointerEventData eventData)
    {
    }

    void Start()
    {
        var button = GetComponent<Button>();
        button.onClick.AddListener(OnClick);
    }

    //
    // This click is raised by button, but it can be invoked via KeyEvent in your InputModule.
    // Just connect the same function to your KeyEvent.
    //
    public void OnClick()
    {
        var path = StandaloneFileBrowser.SaveFilePanel(Title, Directory, FileName, Extension);
        if (!string.IsNullOrEmpty(path))
        {
            // WriteAllBytes replaces any existing file at the chosen path.
            System.IO.File.WriteAllBytes(path, _textureBytes);
        }
    }
}
