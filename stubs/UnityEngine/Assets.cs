// Stand-in for the Unity engine: renderers, materials, textures, text assets, animation events, curves and the Animator, as plain data (no engine runs here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Colour properties by name; an unset one reads as white.</summary>
    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        internal Renderer owner;

        internal Material()
        {
        }

        internal Material(Material source)
        {
            name = source.name;
            foreach (var pair in source.colors)
                colors[pair.Key] = pair.Value;
        }

        public void SetColor(string propertyName, Color value)
        {
            colors[propertyName] = value;
        }

        public Color GetColor(string propertyName)
        {
            return colors.TryGetValue(propertyName, out Color c) ? c : Color.white;
        }
    }

    /// <summary>Draws nothing; keeps its own material and its sorting order.</summary>
    public class Renderer : Component
    {
        Material _material;

        public int sortingOrder { get; set; }

        /// <summary>This renderer's own material, made on first use (a clone gets its own copy).</summary>
        public Material material
        {
            get
            {
                if (_material == null || _material.owner != this)
                {
                    _material = _material == null ? new Material() : new Material(_material);
                    _material.owner = this;
                }
                return _material;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
    }

    public class Texture : Object
    {
    }

    /// <summary>A blank image (no pixels).</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    /// <summary>What an animation clip passes to its event function.</summary>
    public sealed class AnimationEvent
    {
        public int intParameter;
    }

    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    /// <summary>Straight lines between its keys, flat before the first and after the last.</summary>
    public class AnimationCurve
    {
        readonly Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = (Keyframe[])(keys ?? new Keyframe[0]).Clone();
            Array.Sort(this.keys, (a, b) => a.time.CompareTo(b.time));
        }

        public float Evaluate(float time)
        {
            if (keys.Length == 0)
                return 0f;
            if (time <= keys[0].time)
                return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    float span = b.time - a.time;
                    return span <= 0f ? b.value : a.value + (b.value - a.value) * (time - a.time) / span;
                }
            }
            return keys[keys.Length - 1].value;
        }
    }

    /// <summary>Plays no animation; remembers which state was asked for last.</summary>
    public class Animator : Behaviour
    {
        /// <summary>Host-side: the state last passed to CrossFade.</summary>
        public string CurrentState { get; private set; }

        public void CrossFade(string stateName, float normalizedTransitionDuration)
        {
            CurrentState = stateName;
        }
    }
}
