/*
 * Keeps three mute flags (background, game, voice) in PlayerPrefs, so each one survives restarts,
 * and exposes them as static properties that only this class can set. The Swith methods are the
 * only way to change a flag. Each one flips the stored value; the setter saves it at once and
 * raises the matching update event, and then the new state is logged.
 */
using System;
using UnityEngine;

namespace Telravo
{
    public static class AudioManager
    {
        /// <summary>
        /// Raised after the background flag has been written and saved, so handlers that read
        /// backgroudAudioMute see the new value.
        /// </summary>
        public static event Action OnBackgroundAudioSettingUpdate;
        public static event Action OnGameAudioSettingUpdate;
        public static event Action OnVoiceAudioSettingUpdate;

        public static bool backgroudAudioMute
        {
            get
            {
                // A missing key reads as 0, so every channel starts unmuted.
                return PlayerPrefs.GetInt("bg_mute", 0) != 0;
            }
            private set
            {
                PlayerPrefs.SetInt("bg_mute", value ? 1 : 0);
                // Saving inside the setter writes each toggle to disk right away instead of
                // waiting for the app to exit.
                PlayerPrefs.Save();

                if ( OnBackgroundAudioSettingUpdate != null )
                {
                    OnBackgroundAudioSettingUpdate();
                }
            }
        }

        public static bool gameAudioMute
        {
            get
            {
                return PlayerPrefs.GetInt("game_mute", 0) != 0;
            }
            private set
            {
                PlayerPrefs.SetInt("game_mute", value ? 1 : 0);
                PlayerPrefs.Save();

                if (OnGameAudioSettingUpdate != null )
                {
                    OnGameAudioSettingUpdate();
                }
            }
        }

        public static bool voiceAudioMute
        {
            get
            {
                return PlayerPrefs.GetInt("voice_mute", 0) != 0;
            }
            private set
            {
                PlayerPrefs.SetInt("voice_mute", value ? 1 : 0);
                PlayerPrefs.Save();

                if (OnVoiceAudioSettingUpdate != null)
                {
                    OnVoiceAudioSettingUpdate();
                }
            }
        }

        public static void SwithBackGroundAudio()
        {
            backgroudAudioMute = !backgroudAudioMute;

            Console.Log("Background Mute Set {0}", backgroudAudioMute);
        }

        public static void SwithGameAudio()
        {
            gameAudioMute = !gameAudioMute;

            Console.Log("Game Mute Set {0}", gameAudioMute);
        }

        public static void SwithVoiceAudio()
        {
            voiceAudioMute = !voiceAudioMute;

            Console.Log("Voice Mute Set {0}", voiceAudioMute);
        }

    }
}
