/*
 * Plays short non-spatial sounds by creating a throwaway GameObject with an AudioSource for each
 * call. The public entry points build that object and can route it to a mixer group taken from the
 * asset's settings. They all end in PlayAudio. PlayAudio drops the object when game audio is
 * muted; otherwise it starts the clip and gives the TaskManager a task that runs
 * DestroyAudioObject, along with the clip's length.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;

namespace Telravo
{
    public static class AudioUtils
    {
        /// <summary>
        /// Task callback: takes the GameObject stored under the "obj" key of the task's table and
        /// destroys it, skipping it if it is already gone.
        /// </summary>
        private static Action<Task> DestroyAudioObject = (t) =>
        {
            var go = t.has[ "obj" ] as GameObject;
            if (go != null)
            {
                MonoBehaviour.Destroy(go);
            }
        };

        public static void PlayOneShotAudio2D(AudioClip audio, float volume, bool dontDestroy = false)
        {
            GameObject audioObject = new GameObject("One Shot Audio", typeof(AudioSource));
            if (dontDestroy)
            {
                audioObject.AddComponent<DontDestroyOnLoaded>();
            }

            AudioSource sourse = audioObject.GetComponent<AudioSource>();

            PlayAudio(sourse, audio, volume, audioObject);
        }

        public static void PlayOneShotAudio2D(Serialized.AudioAsset audioAsset, float volume, bool dontDestroy = false)
        {
            if ( audioAsset.clip == null )
            {
                return;
            }

            GameObject audioObject = new GameObject("One Shot Audio with Mixer", typeof(AudioSource));
            if (dontDestroy)
            {
                audioObject.AddComponent<DontDestroyOnLoaded>();
            }

            AudioSource sourse = audioObject.GetComponent<AudioSource>();
            // The mixer group is looked up in the asset's settings by the asset's field name.
            sourse.outputAudioMixerGroup = audioAsset.GetSettingAsset().GetValue<AudioMixerGroup>(audioAsset.filedName);

            PlayAudio(sourse, audioAsset.clip, volume, audioObject);
        }

        /// <summary>
        /// Builds the localized path from the part of the clip name before the first underscore.
        /// Example: clip "intro_en", location "de" and resourse "Voice" give "Voice/intro_de". A
        /// name with no underscore is used whole. Returns null when Resources finds nothing at that
        /// path.
        /// </summary>
        public static AudioClip GetLocalizationClip( AudioClip sourseClip, string resourse )
        {
            var nameParts = sourseClip.name.Split('_');
            var fileName = nameParts[0] + "_" + LocalizationManager.location;
            var path = resourse + "/" + fileName;

            return Resources.Load<AudioClip>(path);
        }

        public static void PlayLocalizationOneShotAudio2D(Serialized.LocalizationAudioAsset audioAsset, float volume, bool dontDestroy = false)
        {
            if (audioAsset.clip == null)
            {
                return;
            }

            GameObject audioObject = new GameObject("One Shot Localization Audio with Mixer", typeof(AudioSource));
            if (dontDestroy)
            {
                audioObject.AddComponent<DontDestroyOnLoaded>();
            }

            AudioSource sourse = audioObject.GetComponent<AudioSource>();
            sourse.outputAudioMixerGroup = audioAsset.GetSettingAsset().GetValue<AudioMixerGroup>(audioAsset.filedName);

            // The folder comes from a settings string keyed by "localization_audio_resourse" plus
            // the field name. If no localized clip loads, the prepared object is destroyed instead
            // of played.
            var lockalizationClip = GetLocalizationClip( audioAsset.clip, audioAsset.GetSettingAsset().GetValueString("localization_audio_resourse" + audioAsset.filedName));
            if ( lockalizationClip != null )
            {
                PlayAudio(sourse, lockalizationClip, volume, audioObject);
            }
            else
            {
                MonoBehaviour.Destroy(audioObject);
            }
        }

        private static void PlayAudio(AudioSource sourse, AudioClip audio, float volume, GameObject audioObject)
        {
            // Game mute is checked here, so it silences every one-shot path, including the
            // localized one.
            if (AudioManager.gameAudioMute)
            {
                MonoBehaviour.Destroy(audioObject);
                return;
            }

            if (audio == null || sourse == null || audioObject == null)
            {
                return;
            }

            sourse.clip = audio;
            sourse.loop = false;
            sourse.playOnAwake = true;
            sourse.volume = volume;
            // A spatialBlend of 0 makes the sound fully 2D, so the object's position has no
            // effect.
            sourse.spatialBlend = 0;

            Hashtable has = new Hashtable();
            has["obj"] = audioObject;

            Singleton<TaskManager>.Instance.AddTask(new Task("one shot audio", has), audio.length, DestroyAudioObject, true, null);

            sourse.Play();
        }
    }
}
