using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;

namespace Telravo
{
    public static class AudioUtils
    {
        private static Action<Task> EmitAudio = (t) =>
        {
            var go = t.has[ "obj" ] as GameObject;
            if (go != null)
            {
                MonoBehaviour.Destroy(go);
            }
        };

        public static void PlayOneShotAudio2D(AudioClip audio, float volume, bool dontDestroy = false)
        {
            GameObject obj = new GameObject("One Shot Audio", typeof(AudioSource));
            if (dontDestroy)
            {
                obj.AddComponent<DontDestroyOnLoaded>();
            }

            AudioSource sourse = obj.GetComponent<AudioSource>();

            PlayAudio(sourse, audio, volume, obj);
        }

        public static void PlayOneShotAudio2D(Serialized.AudioAsset audioAsset, float volume, bool dontDestroy = false)
        {
            if ( audioAsset.clip == null )
            {
                return;
            }

            GameObject obj = new GameObject("One Shot Audio with Mixer", typeof(AudioSource));
            if (dontDestroy)
            {
                obj.AddComponent<DontDestroyOnLoaded>();
            }

            AudioSource sourse = obj.GetComponent<AudioSource>();
            sourse.outputAudioMixerGroup = audioAsset.GetSettingAsset().GetValue<AudioMixerGroup>(audioAsset.filedName);

            PlayAudio(sourse, audioAsset.clip, volume, obj);
        }

        public static AudioClip GetLocalizationClip( AudioClip sourseClip, string resourse )
        {
            var s = sourseClip.name.Split('_');
            var pather = s[0] + "_" + LocalizationManager.location;
            var path = resourse + "/" + pather;

            var resClip = Resources.Load<AudioClip>(path);
            return resClip;
        }

        public static void PlayLocalizationOneShotAudio2D(Serialized.LocalizationAudioAsset audioAsset, float volume, bool dontDestroy = false)
        {
            if (audioAsset.clip == null)
            {
                return;
            }

            GameObject obj = new GameObject("One Shot Localization Audio with Mixer", typeof(AudioSource));
            if (dontDestroy)
            {
                obj.AddComponent<DontDestroyOnLoaded>();
            }

            AudioSource sourse = obj.GetComponent<AudioSource>();
            sourse.outputAudioMixerGroup = audioAsset.GetSettingAsset().GetValue<AudioMixerGroup>(audioAsset.filedName);

            var lockalizationClip = GetLocalizationClip( audioAsset.clip, audioAsset.GetSettingAsset().GetValueString("localization_audio_resourse" + audioAsset.filedName));
            if ( lockalizationClip != null )
            {
                PlayAudio(sourse, lockalizationClip, volume, obj);
            }
            else
            {
                MonoBehaviour.Destroy(obj);
            }
        }

        private static void PlayAudio(AudioSource sourse, AudioClip audio, float volume, GameObject obj)
        {
            if (AudioManager.gameAudioMute)
            {
                MonoBehaviour.Destroy(obj);
                return;
            }

            if (audio == null || sourse == null || obj == null)
            {
                return;
            }

            sourse.clip = audio;
            sourse.loop = false;
            sourse.playOnAwake = true;
            sourse.volume = volume;
            sourse.spatialBlend = 0;

            Hashtable has = new Hashtable();
            has["obj"] = obj;

            Singleton<TaskManager>.Instance.AddTask(new Task("one shot audio", has), audio.length, EmitAudio, true, null);

            sourse.Play();
        }
    }
}
