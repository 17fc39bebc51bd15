// Stand-in for Unity's WWW (a real HTTP GET through HttpClient, which honours the http_proxy
// setting), textures, sprites, materials and the components that stand for the device's sound,
// physics and animation: AudioSource, AudioListener, Rigidbody, Animator, CanvasGroup.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    // The request completes in the constructor, so a coroutine that yields it resumes on the
    // next frame with the answer, and runs stay repeatable.
    public class WWW
    {
        public readonly string url;
        public readonly byte[] bytes = new byte[0];
        public readonly string error;

        public WWW(string url)
        {
            this.url = url;
            try
            {
                using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                {
                    bytes = client.GetByteArrayAsync(url).GetAwaiter().GetResult();
                }
            }
            catch (Exception e)
            {
                error = e.Message;
                Debug.LogWarning("WWW " + url + ": " + error);
            }
        }

        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        // Takes the size of the PNG received.
        public void LoadImageIntoTexture(Texture2D tex)
        {
            if (bytes.Length < 24 || bytes[1] != 'P' || bytes[2] != 'N' || bytes[3] != 'G') return;
            tex.width = ReadInt(16);
            tex.height = ReadInt(20);
        }

        private int ReadInt(int at)
        {
            return bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3];
        }
    }

    public enum TextureFormat
    {
        RGB24 = 3,
        ARGB32 = 5
    }

    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat format = TextureFormat.ARGB32, bool mipmap = true)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture };
        }
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class AudioSource : Behaviour
    {
        public bool playOnAwake = true;
        public float volume = 1f;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("AudioSource " + name + ": Play");
        }
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            return bools.TryGetValue(name, out value) && value;
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
        public bool interactable = true;
    }

    // A device with no other app installed: no package has a launch intent.
    public class AndroidJavaObject
    {
        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
        {
            return (T)new AndroidJavaObject();
        }

        public T Call<T>(string methodName, params object[] args) where T : AndroidJavaObject
        {
            return methodName == "getLaunchIntentForPackage" ? null : (T)new AndroidJavaObject();
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }
}
