using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Background music and sound effects, with the player's on/off choices kept in PlayerPrefs.
    /// The engine stand-in plays no audio, so what would play is logged.
    /// </summary>
    public class AudioMgr : TMonoSingleton<AudioMgr>
    {
        private const string MUSIC_ENABLE_KEY = "AudioMgr_MusicEnable";
        private const string SOUND_ENABLE_KEY = "AudioMgr_SoundEnable";

        private string m_BgName;

        public bool isMusicEnable
        {
            get { return PlayerPrefs.GetInt(MUSIC_ENABLE_KEY, 1) == 1; }
            set
            {
                PlayerPrefs.SetInt(MUSIC_ENABLE_KEY, value ? 1 : 0);
                // Music switched back on resumes the current background.
                if (value && m_BgName != null)
                {
                    PlayBg(m_BgName);
                }
            }
        }

        public bool isSoundEnable
        {
            get { return PlayerPrefs.GetInt(SOUND_ENABLE_KEY, 1) == 1; }
            set { PlayerPrefs.SetInt(SOUND_ENABLE_KEY, value ? 1 : 0); }
        }

        public void PlayBg(string clipName)
        {
            m_BgName = clipName;
            if (isMusicEnable)
            {
                Log.i("PlayBg " + clipName);
            }
        }

        public void PlaySound(string clipName, bool loop = false)
        {
            if (isSoundEnable)
            {
                Log.i("PlaySound " + clipName + (loop ? " (loop)" : ""));
            }
        }
    }

    /// <summary>
    /// Sound of UI buttons: defaultClickSound is the clip the game plays on its clicks.
    /// </summary>
    public class SoundButton : MonoBehaviour
    {
        public static string defaultClickSound;
    }
}
