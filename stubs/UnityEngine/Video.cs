// STAND-IN for Unity's video player (not Unity's code): Prepare makes it prepared at once with a
// blank texture; Play plays.
namespace UnityEngine.Video
{
    public class VideoClip : Object { }

    public enum VideoSource { VideoClip }

    public enum VideoAudioOutputMode { None }

    public class VideoPlayer : Behaviour
    {
        public bool playOnAwake { get; set; } = true;
        public bool isLooping { get; set; }
        public VideoSource source { get; set; }
        public VideoAudioOutputMode audioOutputMode { get; set; }
        public VideoClip clip { get; set; }
        public bool isPrepared { get; private set; }
        public bool isPlaying { get; private set; }
        public Texture texture { get; private set; }

        public void Prepare()
        {
            texture = new Texture { name = clip == null ? "" : clip.name };
            isPrepared = true;
        }

        public void Play() => isPlaying = true;
    }
}
