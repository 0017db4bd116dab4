// Stand-in for Unity's audio (AudioSource, AudioClip): a source keeps clip/volume/pitch/loop and whether it is
// playing; a non-looping clip stops once its length has passed. Clips are blank placeholders of length 0; no sound.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip() { }
        /// <summary>
        /// This is always 0 here, where Unity gives the clip's real length. So a non-looping Play,
        /// or a PlayOneShot, reads as finished as soon as isPlaying is next checked.
        /// </summary>
        public float length { get { return 0f; } }
    }

    public class AudioSource : Behaviour
    {
        private bool mPlaying;
        private float mPlayStart;
        private float mOneShotEnd = float.NegativeInfinity;

        public AudioSource() { volume = 1f; pitch = 1f; }

        public AudioClip clip { get; set; }
        public float volume { get; set; }
        public float pitch { get; set; }
        public bool loop { get; set; }

        public bool isPlaying
        {
            get
            {
                float now = Time.unscaledTime;
                if (mPlaying && !loop && (clip == null || now - mPlayStart >= ClipSeconds(clip))) mPlaying = false;
                return mPlaying || now < mOneShotEnd;
            }
        }

        public void Play()
        {
            mPlaying = clip != null;
            mPlayStart = Time.unscaledTime;
        }

        public void Stop()
        {
            mPlaying = false;
            mOneShotEnd = float.NegativeInfinity;
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale)
        {
            if (oneShot == null) return;
            mOneShotEnd = Math.Max(mOneShotEnd, Time.unscaledTime + ClipSeconds(oneShot));
        }

        private float ClipSeconds(AudioClip c)
        {
            float p = Math.Abs(pitch);
            return p > 0f ? c.length / p : float.PositiveInfinity;
        }
    }
}
