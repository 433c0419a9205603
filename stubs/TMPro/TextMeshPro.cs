// Stand-in for TextMesh Pro (namespace TMPro): TMP_Text and TextMeshPro keep the text, colour and font material
// that the game sets. Nothing is drawn and there are no font metrics: ForceMeshUpdate (and setting the text)
// measures the text as half a unit per character of its longest line and one unit per line, centred on the
// object; bounds returns that box, GetPreferredValues the same measure of a text. rectTransform is the object's
// RectTransform (added on first use), which keeps the size code gives it.
using System;
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        [SerializeField] private string m_text = string.Empty;
        [SerializeField] private Color m_color = Color.white;
        private Material m_fontMaterial;
        private Bounds m_bounds;

        public string text
        {
            get { return m_text; }
            set
            {
                m_text = value ?? string.Empty;
                ForceMeshUpdate();
            }
        }

        public Color color
        {
            get { return m_color; }
            set { m_color = value; }
        }

        public Material fontMaterial
        {
            get { return m_fontMaterial ?? (m_fontMaterial = new Material(Shader.Find("TextMeshPro/Distance Field"))); }
            set { m_fontMaterial = value; }
        }

        public Bounds bounds
        {
            get { return m_bounds; }
        }

        public RectTransform rectTransform
        {
            get { return GetComponent<RectTransform>() ?? gameObject.AddComponent<RectTransform>(); }
        }

        public Vector2 GetPreferredValues(string sourceText)
        {
            Vector3 size = Measure(sourceText ?? string.Empty);
            return new Vector2(size.x, size.y);
        }

        public void SetText(string sourceText)
        {
            text = sourceText;
        }

        public void ForceMeshUpdate()
        {
            m_bounds = new Bounds(Vector3.zero, Measure(m_text));
        }

        private static Vector3 Measure(string text)
        {
            string[] lines = text.Split('\n');
            int longest = 0;
            foreach (string line in lines)
            {
                longest = Math.Max(longest, line.Length);
            }
            return new Vector3(longest * 0.5f, text.Length > 0 ? lines.Length : 0, 0f);
        }
    }

    public class TextMeshPro : TMP_Text
    {
    }
}
