// Stand-in for the Unity engine: assets (sprites, clips, text), 2D colliders, the camera and audio that records what plays.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    /// <summary>A trigger circle of the given radius around the object's world position.</summary>
    public class Collider2D : Behaviour
    {
        public float radius = 0.5f;
    }

    public class Rigidbody2D : Component
    {
    }

    public class Camera : Behaviour
    {
        /// <summary>The first live camera, or a new one.</summary>
        public static Camera main
        {
            get
            {
                Camera found = (Camera)FindObjectOfType(typeof(Camera));
                if (found == null)
                {
                    GameObject go = new GameObject("Main Camera");
                    go.tag = "MainCamera";
                    found = go.AddComponent<Camera>();
                }
                return found;
            }
        }

        /// <summary>World positions are screen pixels here, so the viewport point is the position over the screen size.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }
    }

    /// <summary>No sound is made: every clip started is added to played.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public List<AudioClip> played = new List<AudioClip>();

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            if (clip != null)
            {
                played.Add(clip);
                Debug.Log("Audio: play " + clip.name);
            }
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null)
            {
                played.Add(clip);
            }
        }
    }
}
