using UnityEngine;

/// <summary>
/// Shared helpers for the scene builders: objects at a place, components with their inspector
/// values, and placeholder art of one colour.
/// </summary>
public static class Build
{
    public static GameObject Object(string _name, Transform _parent = null, float _x = 0, float _y = 0)
    {
        GameObject obj = new GameObject(_name);
        obj.transform.SetParent(_parent, false);
        obj.transform.localPosition = new Vector3(_x, _y, 0);
        return obj;
    }

    public static T Add<T>(string _name, Transform _parent = null, float _x = 0, float _y = 0) where T : Component
    {
        return Object(_name, _parent, _x, _y).AddComponent<T>();
    }

    public static BoxCollider2D Box(GameObject _obj, float _width, float _height, bool _isTrigger = false)
    {
        BoxCollider2D box = _obj.AddComponent<BoxCollider2D>();
        box.size = new Vector2(_width, _height);
        box.isTrigger = _isTrigger;
        return box;
    }

    public static Camera Camera(string _name, Transform _parent, bool _isMain)
    {
        Camera cam = Add<Camera>(_name, _parent);
        cam.orthographic = true;
        cam.transform.localPosition = new Vector3(0, 0, -10);
        if (_isMain)
        {
            cam.tag = "MainCamera";
        }
        return cam;
    }

    public static Texture2D Texture(string _name, int _width, int _height, Color _colour)
    {
        Texture2D texture = new Texture2D(_width, _height) { name = _name };
        Color[] pixels = new Color[_width * _height];
        for (int i = 0; i < pixels.Length; i++)
        {
            pixels[i] = _colour;
        }
        texture.SetPixels(pixels);
        texture.Apply();
        return texture;
    }

    public static Sprite Sprite(string _name, Color _colour, int _size = 16, float _pixelsPerUnit = 16)
    {
        Texture2D texture = Texture(_name, _size, _size, _colour);
        return UnityEngine.Sprite.Create(texture, new Rect(0, 0, _size, _size), new Vector2(0.5f, 0.5f), _pixelsPerUnit);
    }
}
