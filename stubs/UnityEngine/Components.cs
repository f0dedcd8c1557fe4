// Stand-in for the Unity engine's built-in components that the scripts use (AudioClip,
// AudioSource, ParticleSystem, Animator, SpriteRenderer, LineRenderer, Camera): sounds and
// particle systems that end after their length, and an orthographic camera. Nothing is drawn or heard.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;

        // A silent placeholder clip of that many samples.
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        private bool playing;
        private double startTime;

        public bool isPlaying
        {
            get { return playing && !destroyed && (loop || Engine.time - startTime < clip.length - 1e-6); }
        }

        // Prints the clip's name, so a player at the console hears it.
        public void Play()
        {
            playing = true;
            startTime = Engine.time;
            Console.WriteLine("♪ " + clip.name);
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public class ParticleSystem : Component
    {
        public float duration = 1f;
        /// <summary>
        /// The system ends after duration and never loops. A Unity particle system loops by
        /// default.
        /// </summary>
        public bool playOnAwake = true;
        private bool playing;
        private double startTime;

        public bool isPlaying
        {
            get { return playing && Engine.time - startTime < duration - 1e-6; }
        }

        public void Play()
        {
            playing = true;
            startTime = Engine.time;
        }

        public void Stop()
        {
            playing = false;
        }

        private void OnEnable()
        {
            if (playOnAwake)
            {
                Play();
            }
        }
    }

    public class Animator : Behaviour
    {
        public string state;

        /// <summary>
        /// This only records the state name, so nothing is animated, unlike Unity.
        /// </summary>
        public void Play(string stateName)
        {
            state = stateName;
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color = Color.white;
    }

    public class LineRenderer : Behaviour
    {
        public int positionCount;
        private Vector3[] positions = new Vector3[0];

        public void SetPositions(Vector3[] points)
        {
            positions = (Vector3[])points.Clone();
        }
    }

    // Orthographic, on a screen of 800 x 600 pixels.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        private const float width = 800, height = 600;

        public static Camera main
        {
            get
            {
                // Picks the first active object that has any Camera, without checking whether it
                // is enabled. Unity's Camera.main takes the first enabled camera tagged
                // MainCamera.
                GameObject g = Engine.objects.Find(o => o.activeInHierarchy && o.GetComponent<Camera>() != null);
                return g == null ? null : g.GetComponent<Camera>();
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 point)
        {
            float unit = height / (2 * orthographicSize);
            return new Vector3(transform.position.x + (point.x - width / 2) / unit, transform.position.y + (point.y - height / 2) / unit, point.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 point)
        {
            float unit = height / (2 * orthographicSize);
            return new Vector3((point.x - transform.position.x) * unit + width / 2, (point.y - transform.position.y) * unit + height / 2, 0);
        }
    }
}
