// Stand-in for Unity's API, written for this project's scripts (not the engine):
// no picture, sound or network comes out; the state that would drive them does.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Material
    {
        public Color color = Color.white;
    }

    public sealed class Renderer : Component
    {
        [NonSerialized]
        Material own;

        public Material material => own ?? (own = new Material());
    }

    public sealed class Animation : Component
    {
        // Host side: the clip played last, and when its one second ends.
        [NonSerialized]
        public string clip;

        [NonSerialized]
        float end;

        public bool isPlaying => Time.time < end;

        public bool Play() => Play("default");

        // A clip that is playing goes on; it does not start again.
        public bool Play(string animation)
        {
            if (clip != animation || !isPlaying)
            {
                clip = animation;
                end = Time.time + 1;
            }
            return true;
        }
    }

    // A named placeholder: no sound is loaded.
    public sealed class AudioClip : Object
    {
    }

    public sealed class AudioSource : Component
    {
        public AudioClip clip;

        public float volume = 1;

        public bool mute;

        // Host side: every clip played.
        [NonSerialized]
        public List<AudioClip> played = new List<AudioClip>();

        public void Play() => played.Add(clip);
    }

    public sealed class Camera : Component
    {
        public Rect rect = new Rect(0, 0, 1, 1);

        // Through a screen point of a 60 degree perspective camera.
        public Ray ScreenPointToRay(Vector3 position)
        {
            float tan = (float)Math.Tan(Math.PI / 6);
            var direction = new Vector3((2 * position.x / Screen.width - 1) * tan * Screen.width / Screen.height, (2 * position.y / Screen.height - 1) * tan, 1);
            return new Ray(transform.position, transform.rotation * direction);
        }
    }

    public sealed class NetworkView : Component
    {
        // Single player: every object is this player's own.
        public bool isMine => true;
    }

    public struct NetworkMessageInfo
    {
    }

    // Single player: no server is rebuilt; the one connection stands until it is ended.
    public static class Network
    {
        public static bool connected = true;

        public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
        {
            Object copy = Object.Instantiate(prefab, position, rotation);
            copy.Owner.SendMessage("OnNetworkInstantiate", new NetworkMessageInfo(), SendMessageOptions.DontRequireReceiver);
            return copy;
        }

        public static void Disconnect() => connected = false;
    }

    public static class MasterServer
    {
        public static bool registered = true;

        public static void UnregisterHost() => registered = false;
    }
}
