// Stand-in for the game engine's built-in components: camera, canvas, sprites, sound, animation,
// particles, lines and the physics data types. The renderer and the physics engine are not
// rebuilt: these hold their state, and the speaker writes "[audio] <clip name>" to standard output.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// An orthographic camera: orthographicSize world units from the screen's centre to its top.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                foreach (Camera camera in Object.FindObjectsOfType<Camera>())
                {
                    if (camera.enabled && camera.tag == "MainCamera")
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        private float pixelsPerUnit
        {
            get { return Screen.height / (2 * orthographicSize); }
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 d = p - transform.position;
            return new Vector3(d.x * pixelsPerUnit + Screen.width / 2f, d.y * pixelsPerUnit + Screen.height / 2f, d.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - Screen.width / 2f) / pixelsPerUnit + c.x, (p.y - Screen.height / 2f) / pixelsPerUnit + c.y, p.z + c.z);
        }
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera,
        WorldSpace
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// The screen point relative to the rectangle's place on the screen.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(screenPoint);
            return true;
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        public float pitch = 1;
        private bool playing;
        private int playFrame;

        /// <summary>
        /// Holds until Stop or, for a clip that doesn't loop, the next frame.
        /// </summary>
        public bool isPlaying
        {
            get { return playing && (loop || playFrame == EngineLoop.frameCount); }
        }

        public void Play()
        {
            if (!enabled || clip == null)
            {
                return;
            }
            playing = true;
            playFrame = EngineLoop.frameCount;
            Console.Out.WriteLine("[audio] " + clip.name);
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public class AnimationState
    {
        public float normalizedTime;
        public float speed = 1;
    }

    /// <summary>
    /// State only: the clip that plays and its settings.
    /// </summary>
    public class Animation : Behaviour
    {
        [NonSerialized]
        private Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public string playing { get; private set; }

        public bool isPlaying
        {
            get { return playing != null; }
        }

        public AnimationState this[string name]
        {
            get
            {
                if (!states.ContainsKey(name))
                {
                    states[name] = new AnimationState();
                }
                return states[name];
            }
        }

        public bool Play(string animation)
        {
            playing = animation;
            return true;
        }

        public void Stop()
        {
            playing = null;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class LineRenderer : Component
    {
        private Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return positions[index];
        }
    }

    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static
    }

    public class PhysicsMaterial2D : Object
    {
        public float friction = 0.4f;
    }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType;
        public Vector2 velocity;
        public float mass = 1;
        public PhysicsMaterial2D sharedMaterial;
    }

    public class Collider2D : Behaviour
    {
        public PhysicsMaterial2D sharedMaterial;
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];
    }

    /// <summary>
    /// The other side of a collision, as the physics engine would hand it to a script.
    /// </summary>
    public class Collision2D
    {
        public Collision2D(Transform other)
        {
            transform = other;
        }

        public Transform transform { get; private set; }
    }
}
