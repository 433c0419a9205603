/*
 * Sets the sliced sprite's width to 0.7 times the linked text's width, keeping its height, at
 * start and on every text change; the context menu runs the same resize.
 */
using UnityEngine;

[RequireComponent (typeof(tk2dSlicedSprite))]
public class Underline : MonoBehaviour {
    [SerializeField]
    private TextMeshController _text;

    private tk2dSlicedSprite _sprite;

    void Start () {
        _sprite = GetComponent<tk2dSlicedSprite>();
		TextChanged();
		_text.OnTextChanged += TextChanged;
    }

	void OnDestroy() {
		_text.OnTextChanged -= TextChanged;
	}

    [ContextMenu("Resize underline")]
    private void TextChanged() {
        _sprite.dimensions = new Vector2(_text.GetWidth(_text.Text) * 0.7f, _sprite.dimensions.y);
    }
}
