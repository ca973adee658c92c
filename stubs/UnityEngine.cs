// A plain stand-in for the UnityEngine members that the plug-in uses: the engine is not rebuilt.
// The host sets Time.deltaTime each frame and places the surfaces that Physics.Raycast can hit.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        // As in the engine, an object reference tests true when it is set.
        public static implicit operator bool(Object exists)
        {
            return !ReferenceEquals(exists, null);
        }
    }

    public class GameObject : Object
    {
        public string name;
    }

    public class Component : Object
    {
        public GameObject gameObject = new GameObject();
    }

    public class MonoBehaviour : Component
    {
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max)
        {
            return value < min ? min : value > max ? max : value;
        }

        public static float SmoothStep(float from, float to, float t)
        {
            t = Clamp(t, 0f, 1f);
            return from + (to - from) * (3f * t * t - 2f * t * t * t);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up => new Vector3(0f, 1f, 0f);
    }

    public struct RaycastHit
    {
    }

    public static class LayerMask
    {
        private static readonly string[] layers = { "Default", "water", "character", "static_solid", "piece", "terrain", "item" };

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(layers, layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            var mask = 0;
            foreach (var name in layerNames)
            {
                var layer = NameToLayer(name);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }
    }

    public static class Physics
    {
        // Horizontal surfaces that the host places: the height they stand at and their layer.
        public static readonly List<KeyValuePair<float, int>> surfaces = new List<KeyValuePair<float, int>>();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            foreach (var surface in surfaces)
            {
                if ((layerMask & (1 << surface.Value)) == 0) continue;
                var distance = (surface.Key - origin.y) / direction.y;
                if (distance >= 0f && distance <= maxDistance) return true;
            }
            return false;
        }
    }
}
