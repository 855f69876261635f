// Stand-in for the Unity engine's animation, audio, textures and WWW. Animation, Animator and
// AudioSource only log what they are asked; WWW makes a real HTTP GET.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        public void CrossFade(string animation, float fadeLength)
        {
            Debug.Log("Animation " + gameObject.name + ": CrossFade " + animation + " " + fadeLength);
        }

        public void Play(string animation)
        {
            Debug.Log("Animation " + gameObject.name + ": Play " + animation);
        }

        public void Stop()
        {
            Debug.Log("Animation " + gameObject.name + ": Stop");
        }
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public class Animator : Behaviour
    {
        private RuntimeAnimatorController controller;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return controller; }
            set
            {
                controller = value;
                Debug.Log("Animator " + gameObject.name + ": controller changed");
            }
        }

        public void SetBool(string name, bool value)
        {
            Debug.Log("Animator " + gameObject.name + ": SetBool " + name + " " + value);
        }

        public void SetTrigger(string name)
        {
            Debug.Log("Animator " + gameObject.name + ": SetTrigger " + name);
        }
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Only the name is kept; the length, channels and frequency are ignored, so the clip holds
        /// no samples, unlike Unity's.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play()
        {
            Debug.Log("AudioSource " + gameObject.name + ": Play " + (clip == null ? "nothing" : clip.name));
        }

        public void Stop()
        {
            Debug.Log("AudioSource " + gameObject.name + ": Stop " + (clip == null ? "nothing" : clip.name));
        }

        public void PlayOneShot(AudioClip clip)
        {
            Debug.Log("AudioSource " + gameObject.name + ": PlayOneShot " + clip.name);
        }
    }

    public enum TextureFormat
    {
        Alpha8
    }

    public class Texture2D : Object
    {
        public int width;
        public int height;

        /// <summary>
        /// The format and mipChain arguments are ignored and no pixels are allocated, unlike
        /// Unity's Texture2D.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        public Vector2 texelSize
        {
            get { return new Vector2(1f / width, 1f / height); }
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        /// <summary>
        /// The rect and pivot are ignored; Unity's Sprite keeps both.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture };
        }
    }

    // The GET goes through .NET's HttpClient, which honours the http_proxy setting.
    public class WWW : IDisposable
    {
        private readonly Task<byte[]> request;

        public WWW(string url)
        {
            request = Get(url);
        }

        private static async Task<byte[]> Get(string url)
        {
            using (HttpClient client = new HttpClient())
                return await client.GetByteArrayAsync(url);
        }

        internal bool Wait()
        {
            ((IAsyncResult)request).AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(10));
            return request.IsCompleted;
        }

        public string error
        {
            get { return request.IsFaulted ? request.Exception.InnerException.Message : null; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(request.Result); }
        }

        // A PNG's width and height stand big-endian at bytes 16 and 20 of its header.
        public void LoadImageIntoTexture(Texture2D tex)
        {
            // Only the size is copied and no pixels are decoded, unlike Unity, which loads the
            // image data into the texture.
            byte[] png = request.Result;
            tex.width = png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19];
            tex.height = png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23];
        }

        // The request's client is released as soon as it ends, so nothing is left to free here.
        public void Dispose()
        {
        }
    }
}
