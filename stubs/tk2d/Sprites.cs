// Stand-in for 2D Toolkit (tk2d): sprites and sprite collections. Nothing is drawn; a sprite keeps the state the
// game sets and reads back (colour, scale, flips, dimensions, current sprite). A collection holds named sprite
// definitions; SetSprite looks the name or index up in the sprite's collection. A blank placeholder collection
// (or none) has no definitions: the sprite then keeps a definition of the requested name with empty bounds, so
// CurrentSprite.name reads back what was set. A name missing from a collection that has definitions logs a
// warning and is kept the same way. CreateFromTexture builds a one-sprite collection from a texture. Each
// sprite's MeshRenderer gets its collection's blank material. The collection reference is not a serialized
// field, so the engine stand-in does not fill it with a placeholder child; a copy made by Instantiate starts
// without it.
using System;
using UnityEngine;

[Serializable]
public class tk2dSpriteDefinition
{
    public string name;
    internal Bounds bounds;

    public Bounds GetBounds()
    {
        return bounds;
    }
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
    public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];
    private Material _material;

    internal Material Material
    {
        get
        {
            if (_material == null)
            {
                _material = new Material(Shader.Find("tk2d/BlendVertexColor")) { name = name };
            }
            return _material;
        }
    }

    // The index of the named definition, or -1.
    internal int GetSpriteIdByName(string spriteName)
    {
        return Array.FindIndex(spriteDefinitions, d => d != null && d.name == spriteName);
    }
}

// Editor-side source of a collection; the game only keeps references to it.
public class tk2dSpriteCollection : MonoBehaviour
{
}

public class tk2dSpriteCollectionSize
{
    internal float pixelsPerMeter = 1f;

    public static tk2dSpriteCollectionSize PixelsPerMeter(float pixelsPerMeter)
    {
        return new tk2dSpriteCollectionSize { pixelsPerMeter = pixelsPerMeter };
    }
}

[RequireComponent(typeof(MeshRenderer))]
public class tk2dBaseSprite : MonoBehaviour
{
    [SerializeField] private Color _color = Color.white;
    [SerializeField] private Vector3 _scale = Vector3.one;
    [SerializeField] private int _spriteId;
    private tk2dSpriteCollectionData _collection;
    private tk2dSpriteDefinition _current;

    public Color color
    {
        get { return _color; }
        set { _color = value; }
    }

    public Vector3 scale
    {
        get { return _scale; }
        set { _scale = value; }
    }

    // Flipping negates the scale on that axis.
    public bool FlipX
    {
        get { return _scale.x < 0f; }
        set { _scale.x = value ? -Mathf.Abs(_scale.x) : Mathf.Abs(_scale.x); }
    }

    public bool FlipY
    {
        get { return _scale.y < 0f; }
        set { _scale.y = value ? -Mathf.Abs(_scale.y) : Mathf.Abs(_scale.y); }
    }

    public tk2dSpriteCollectionData Collection
    {
        get { return _collection; }
        set
        {
            _collection = value;
            ApplyMaterial();
        }
    }

    public int spriteId
    {
        get { return _spriteId; }
        set { SetSprite(value); }
    }

    public tk2dSpriteDefinition CurrentSprite
    {
        get
        {
            if (_collection != null && _spriteId >= 0 && _spriteId < _collection.spriteDefinitions.Length)
            {
                return _collection.spriteDefinitions[_spriteId];
            }
            return _current ?? (_current = new tk2dSpriteDefinition { name = string.Empty });
        }
    }

    public void SetSprite(string spriteName)
    {
        int id = _collection != null ? _collection.GetSpriteIdByName(spriteName) : -1;
        if (id >= 0)
        {
            SetSprite(id);
            return;
        }
        if (_collection != null && _collection.spriteDefinitions.Length > 0)
        {
            Debug.LogWarning("SetSprite - Sprite not found in collection: " + spriteName);
        }
        _spriteId = -1;
        _current = new tk2dSpriteDefinition { name = spriteName };
    }

    public void SetSprite(int newSpriteId)
    {
        _spriteId = newSpriteId;
        _current = null;
        if (_collection == null || newSpriteId < 0 || newSpriteId >= _collection.spriteDefinitions.Length)
        {
            _current = new tk2dSpriteDefinition { name = newSpriteId.ToString() };
        }
    }

    public void SetSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
    {
        Collection = newCollection;
        SetSprite(newSpriteId);
    }

    public void SetSprite(tk2dSpriteCollectionData newCollection, string spriteName)
    {
        Collection = newCollection;
        SetSprite(spriteName);
    }

    protected virtual void Awake()
    {
        ApplyMaterial();
    }

    private void ApplyMaterial()
    {
        Renderer r = GetComponent<Renderer>();
        if (r != null && (_collection != null || r.sharedMaterial == null))
        {
            r.sharedMaterial = _collection != null ? _collection.Material : PlaceholderMaterial;
        }
    }

    private static Material s_placeholderMaterial;

    private static Material PlaceholderMaterial
    {
        get { return s_placeholderMaterial ?? (s_placeholderMaterial = new Material(Shader.Find("tk2d/BlendVertexColor"))); }
    }
}

public class tk2dSprite : tk2dBaseSprite
{
    // A new object with a tk2dSprite showing the region of the texture, in a new one-sprite collection object.
    // The sprite's bounds are the region's size in units (pixels / pixels per meter), pivoted at `anchor`.
    public static GameObject CreateFromTexture(Texture texture, tk2dSpriteCollectionSize size, Rect region, Vector2 anchor)
    {
        float ppm = size != null && size.pixelsPerMeter > 0f ? size.pixelsPerMeter : 1f;
        var collectionObject = new GameObject("SpriteFromTexture " + (texture != null ? texture.name : string.Empty));
        var collection = collectionObject.AddComponent<tk2dSpriteCollectionData>();
        var extent = new Vector3(region.width / ppm, region.height / ppm, 0f);
        var center = new Vector3((region.width / 2f - anchor.x) / ppm, (region.height / 2f - anchor.y) / ppm, 0f);
        collection.spriteDefinitions = new[] { new tk2dSpriteDefinition { name = "0", bounds = new Bounds(center, extent) } };
        collection.Material.mainTexture = texture;

        var go = new GameObject("Sprite");
        var sprite = go.AddComponent<tk2dSprite>();
        sprite.SetSprite(collection, 0);
        return go;
    }
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
    [SerializeField] private Vector2 _dimensions = new Vector2(50f, 50f);

    public Vector2 dimensions
    {
        get { return _dimensions; }
        set { _dimensions = value; }
    }
}

public static class tk2dSystem
{
    // Sprite collections and other tk2d assets come from the engine's Resources by name.
    public static T LoadResourceByName<T>(string resourceName) where T : UnityEngine.Object
    {
        return Resources.Load<T>(resourceName);
    }
}

namespace tk2dRuntime.TileMap
{
    // The game imports this namespace and takes no type from it.
    internal static class ImportOnlyPlaceholder
    {
    }
}
