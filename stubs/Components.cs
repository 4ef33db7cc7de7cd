// Stand-in for Unity's built-in components and small engine services (UnityEngine): Transform,
// Animator, Animation, audio, Camera, Sprite, Screen, Cursor, Application, KeyCode and the
// attributes that the scripts carry. Nothing is drawn or played: each keeps the state it is given.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        Transform p;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent => p;
        internal Vector3 lossyScale => p is null ? localScale : Vector3.Scale(p.lossyScale, localScale);

        public Vector3 position
        {
            get => p is null ? localPosition : p.position + p.rotation * Vector3.Scale(p.lossyScale, localPosition);
            set
            {
                var local = p is null ? value : Quaternion.Inverse(p.rotation) * (value - p.position);
                var s = p is null ? Vector3.one : p.lossyScale;
                localPosition = new Vector3(local.x / s.x, local.y / s.y, local.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get => p is null ? localRotation : p.rotation * localRotation;
            set => localRotation = p is null ? value : Quaternion.Inverse(p.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>Keeps the world position and rotation, as Unity does by default.</summary>
        public void SetParent(Transform parent)
        {
            var worldPosition = position;
            var worldRotation = rotation;
            p?.children.Remove(this);
            p = parent;
            p?.children.Add(this);
            position = worldPosition;
            rotation = worldRotation;
        }

        public void DetachChildren() => children.ToList().ForEach(c => c.SetParent(null));

        public void LookAt(Transform target)
        {
            var d = target.position - position;
            if (d.magnitude > 1e-5f) rotation = Quaternion.LookRotation(d);
        }

        public void Translate(Vector3 translation) => position += rotation * translation;

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public string state;

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        public void Play(string stateName) => state = stateName;
    }

    public class Animation : Behaviour
    {
        public string clip;
        public void Play(string animation) => clip = animation;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) { }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public static Camera main => Engine.All<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.CompareTag("MainCamera"));
    }

    public class Sprite : Object { }

    public enum KeyCode { D, E, K, P, Escape }

    public enum ScreenOrientation { LandscapeLeft }

    public static class Screen
    {
        public static ScreenOrientation orientation;
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Application
    {
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.QuitRequested = true;
        }
    }

    public class SerializeField : Attribute { }

    public abstract class PropertyAttribute : Attribute { }

    public class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }
}
