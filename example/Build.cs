/*
 * Static helpers that the scene builders use to make GameObjects and configured components in
 * code. Object is the base: it names, parents and places a new object. Add, Camera, Image, Text,
 * Button and Slider build on it and set only the few inspector values each needs. Texture and
 * Sprite make solid one-colour placeholder art, with Sprite calling Texture for a square texture.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Shared helpers for the scene builders: objects at a place, components with their inspector
/// values, and placeholder art of one colour.
/// </summary>
public static class Build
{
    public static GameObject Object(string _name, Transform _parent = null, float _x = 0, float _y = 0)
    {
        GameObject obj = new GameObject(_name);
        // worldPositionStays is false, so the localPosition set next is relative to the parent.
        // With a null parent it is the world position.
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
        // A z of -10 puts the camera in front of the z = 0 plane, where Object places everything
        // else.
        cam.transform.localPosition = new Vector3(0, 0, -10);
        if (_isMain)
        {
            // Camera.main finds the camera by this tag. The rig passes true only for its Main
            // Camera.
            cam.tag = "MainCamera";
        }
        return cam;
    }

    public static Image Image(string _name, Transform _parent, bool _active = true)
    {
        Image image = Add<Image>(_name, _parent);
        // An inactive object hides its children too, and they stay hidden until something
        // activates it.
        image.gameObject.SetActive(_active);
        return image;
    }

    public static TextMeshProUGUI Text(string _name, Transform _parent, string _text, bool _active = true)
    {
        TextMeshProUGUI text = Add<TextMeshProUGUI>(_name, _parent);
        text.text = _text;
        text.gameObject.SetActive(_active);
        return text;
    }

    /// <summary>A button with its click and hover sounds, wired to its calls as the scene file holds them.</summary>
    public static Button Button(string _name, Transform _parent, params UnityAction[] _onClick)
    {
        Button button = Add<Button>(_name, _parent);
        button.gameObject.AddComponent<ButtonSFX>();
        // Listeners are added in argument order, and onClick invokes them in that order.
        foreach (UnityAction call in _onClick)
        {
            button.onClick.AddListener(call);
        }
        return button;
    }

    public static Slider Slider(string _name, Transform _parent, float _min, float _max, UnityAction<float> _onChange)
    {
        Slider slider = Add<Slider>(_name, _parent);
        slider.minValue = _min;
        slider.maxValue = _max;
        // The listener is attached after the range is set, so no clamping of the value during
        // setup calls it.
        slider.onValueChanged.AddListener(_onChange);
        slider.gameObject.AddComponent<SliderSFX>();
        return slider;
    }

    public static Texture2D Texture(string _name, int _width, int _height, Color _colour)
    {
        Texture2D texture = new Texture2D(_width, _height) { name = _name };
        // One colour per pixel. A 16x16 texture needs 256 entries.
        Color[] pixels = new Color[_width * _height];
        for (int i = 0; i < pixels.Length; i++)
        {
            pixels[i] = _colour;
        }
        texture.SetPixels(pixels);
        // Apply uploads the SetPixels changes. Without it the sprite would show the texture's
        // initial contents.
        texture.Apply();
        return texture;
    }

    public static Sprite Sprite(string _name, Color _colour, int _size = 16, float _pixelsPerUnit = 16)
    {
        Texture2D texture = Texture(_name, _size, _size, _colour);
        // The pivot is at the centre. With the defaults, 16 pixels at 16 per unit make a sprite
        // one unit square. The cursor's 4-pixel sprites come out a quarter unit square.
        return UnityEngine.Sprite.Create(texture, new Rect(0, 0, _size, _size), new Vector2(0.5f, 0.5f), _pixelsPerUnit);
    }
}
