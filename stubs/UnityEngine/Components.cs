// Stand-in for the engine's built-in components: AudioSource and AudioClip (blank, no sound is made),
// Animator (blank, nothing is animated), Camera, Collider (a box for trigger contacts), the UI's Image and
// Text, and Social, the sign-in and leaderboard service.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string _name, int _lengthSamples, int _channels, int _frequency, bool _stream)
        {
            return new AudioClip { name = _name, length = (float)_lengthSamples / _frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        bool playing;
        float playedAt;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }

        /// <summary>
        /// A clip that does not loop stops once its length has played.
        /// </summary>
        public bool isPlaying
        {
            get { return playing && (loop || clip == null || Time.time - playedAt < clip.length); }
        }

        public void Play()
        {
            playing = true;
            playedAt = Time.time;
        }

        public void Pause()
        {
            playing = false;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public class Animator : Behaviour
    {
        public void SetBool(string _name, bool _value)
        {
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                return Engine.Objects().Where(go => go.tag == "MainCamera" && go.activeInHierarchy)
                    .Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }
    }

    /// <summary>
    /// An axis-aligned box of size around the object's position, scale and rotation left out.
    /// </summary>
    public class Collider : Behaviour
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal bool Overlaps(Collider _other)
        {
            Vector3 d = transform.position + center - _other.transform.position - _other.center;
            Vector3 reach = (size + _other.size) / 2;
            return Math.Abs(d.x) < reach.x && Math.Abs(d.y) < reach.y && Math.Abs(d.z) < reach.z;
        }
    }

    /// <summary>
    /// The sign-in and leaderboard service: localUser.userName is who is signed in (empty for
    /// nobody); reported scores are kept for this run and ShowLeaderboardUI prints them.
    /// </summary>
    public static class Social
    {
        static readonly List<(string board, string user, long score)> scores = new List<(string, string, long)>();

        public static SocialPlatforms.LocalUser localUser { get; } = new SocialPlatforms.LocalUser();

        public static void ReportScore(long _score, string _board, Action<bool> _callback)
        {
            bool signedIn = !string.IsNullOrEmpty(localUser.userName);
            if (signedIn)
            {
                scores.Add((_board, localUser.userName, _score));
            }
            _callback?.Invoke(signedIn);
        }

        /// <summary>
        /// Each board with each player's best, highest first.
        /// </summary>
        public static void ShowLeaderboardUI()
        {
            foreach (IGrouping<string, (string board, string user, long score)> board in scores.GroupBy(s => s.board))
            {
                Console.WriteLine("[leaderboard " + board.Key + "]");
                foreach (var best in board.GroupBy(s => s.user).Select(u => (user: u.Key, score: u.Max(s => s.score))).OrderByDescending(u => u.score))
                {
                    Console.WriteLine("  " + best.user + " " + best.score);
                }
            }
            if (scores.Count == 0)
            {
                Console.WriteLine("[leaderboard] no scores yet");
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public class LocalUser
    {
        public string userName { get; set; } = string.Empty;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }
}
