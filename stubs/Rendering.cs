// Stand-in for URP's volumes: profiles holding effect overrides whose parameters keep a value.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Rendering
{
    public class Volume : MonoBehaviour
    {
        public VolumeProfile profile;
        public float weight = 1;
    }

    public class VolumeProfile : ScriptableObject
    {
        public List<VolumeComponent> components = new List<VolumeComponent>();

        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            component = components.OfType<T>().FirstOrDefault();
            return component != null;
        }

        public T Add<T>() where T : VolumeComponent
        {
            // A second component of the same type is added here, unlike URP, where Add throws when
            // that type is already in the profile.
            T component = CreateInstance<T>();
            component.name = typeof(T).Name;
            components.Add(component);
            return component;
        }
    }

    public class VolumeComponent : ScriptableObject { }

    public class VolumeParameter<T>
    {
        public T value;

        public VolumeParameter(T value) { this.value = value; }
        public override string ToString() => value.ToString();
    }

    public class FloatParameter : VolumeParameter<float>
    {
        public FloatParameter(float value) : base(value) { }
    }

    public class ColorParameter : VolumeParameter<Color>
    {
        public ColorParameter(Color value) : base(value) { }
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class ColorAdjustments : VolumeComponent
    {
        public ColorParameter colorFilter = new ColorParameter(Color.white);
        public FloatParameter postExposure = new FloatParameter(0);
    }

    public class LensDistortion : VolumeComponent
    {
        public FloatParameter intensity = new FloatParameter(0);
    }

    public class DepthOfField : VolumeComponent
    {
        public FloatParameter focalLength = new FloatParameter(50);
    }

    public class Vignette : VolumeComponent
    {
        public FloatParameter intensity = new FloatParameter(0);
    }
}
