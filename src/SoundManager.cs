/*
 * Plays and stops AudioSources on behalf of callers, scaling each one by a per-category volume for
 * FX, UI or BGM and remembering its own volume so that stopping restores it. Tracked sources live
 * in one dictionary per category, keyed by instance ID. PauseGame events pause and resume the
 * tracked sources. OptionButtonEvent volume changes rescale every tracked source and update NGUI's
 * sound volume. The static Play and Stop forward to the INST instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace RALNEZO
{
    public class SoundManager : MonoSingletonUndyingPassive<SoundManager>, EventManager.IHandler
    {
        public enum Type
        {
            FX,
            UI,
            BGM,
        }

        /// <summary>
        /// volume holds the source's own volume from before scaling. paused marks only the sources
        /// that this manager itself paused.
        /// </summary>
        class AudioInfo
        {
            public AudioSource audio = null;
            public float volume = 0.0f;
            public bool paused = false;
        }

        /// <summary>
        /// The float is the volume of the category that the info belongs to, as ProcessAllAudio
        /// passes it.
        /// </summary>
        delegate void Callback(AudioInfo info, float var);

        /// <summary>
        /// Keyed by AudioSource.GetInstanceID, so a source appears at most once per category.
        /// </summary>
        Dictionary<int, AudioInfo> fxs  = new Dictionary<int, AudioInfo>();
        Dictionary<int, AudioInfo> uis  = new Dictionary<int, AudioInfo>();
        Dictionary<int, AudioInfo> bgms = new Dictionary<int, AudioInfo>();
        /// <summary>
        /// Holds the last pause state applied, so a repeated event with the same state is ignored.
        /// </summary>
        bool gamePaused = false;

        public float FXVolume
        {
            get { return fxVolume; }
        }
        public float BgmVolume
        {
            get { return bgmVolume; }
        }
        public float UIVolume
        {
            get { return uiVolume; }
        }


        /// <summary>
        /// Initialized from AudioListener.volume in Awake.
        /// </summary>
        public float masterVolume = 1.0f;
        float fxVolume  = 1.0f;
        float bgmVolume = 1.0f;
        float uiVolume  = 1.0f;


        public void Awake()
        {
            masterVolume = AudioListener.volume;
            PauseGame.Register(this);
            OptionButtonEvent.Register(this);
        }
        protected void OnDestroy()
        {
            PauseGame.Unregister(this);
            OptionButtonEvent.Unregister(this);
        }

        public void OnEvent(IEvent iEvent)
        {
            if (iEvent is PauseGame)
            {
                PauseGame pauseGame = iEvent as PauseGame;

                // The deduplication keeps repeated pause events from pausing twice or resuming
                // when nothing was paused.
                if (gamePaused == pauseGame.pause)
                    return;

                gamePaused = pauseGame.pause;
                if (gamePaused)
                {
                    // Only a manual pause includes BGM. Resume always includes it, which has no
                    // effect on music that was not paused, since Resume acts only on flagged
                    // sources.
                    bool pauseMusic = pauseGame.manual;
                    PauseAll(pauseMusic);
                }
                else
                    ResumeAll(true);
            }
            else if (iEvent is OptionButtonEvent)
            {
                OptionButtonEvent optionButton = iEvent as OptionButtonEvent;
                if (Define.OptionAction.SFXVolume == optionButton.action)
                {
                    fxVolume = optionButton.value;
                    // A single SFX setting drives both the FX and the UI category.
                    uiVolume = optionButton.value;
                    Dirty();
                }
                else if (Define.OptionAction.BGMVolume == optionButton.action)
                {
                    bgmVolume = optionButton.value;
                    Dirty();
                }
            }
        }

        public static void Play(AudioSource audio, Type type)
        {
            INST.play(audio, type);
        }

        public static void Stop(AudioSource audio, Type type)
        {
            INST.stop(audio, type);
        }

        private void play(AudioSource audio, Type type)
        {
            if (null == audio)
                return;

            float masterVol = 
                Type.FX == type ? fxVolume :
                Type.UI == type ? uiVolume : bgmVolume;
            
            // Untracking first restores the stored base volume, so the base read below is
            // unscaled. Example: base 0.8 and fxVolume 0.5 play at 0.4, and a replay also plays at
            // 0.4, not 0.2.
            RemoveIfExist(audio, type);

            AudioInfo info = new AudioInfo();
            info.audio     = audio;
            info.volume    = audio.volume;

            audio.volume = masterVol * audio.volume;
            audio.Play();

            Dictionary<int, AudioInfo> list = GetList(type);
            // Add cannot hit a duplicate here, because RemoveIfExist has just removed this key.
            list.Add(audio.GetInstanceID(), info);
        }

        private void stop(AudioSource audio, Type type)
        {
            if (null == audio)
                return;

            int key = audio.GetInstanceID();
            Dictionary<int, AudioInfo> list = GetList(type);

            AudioInfo info = null;
            // A source that is not tracked under this type is left alone, not even stopped, so the
            // type given must match the one used in play.
            list.TryGetValue(key, out info);
            if (null == info)
                return;

            if (null != info.audio)
            {
                info.audio.Stop();
                // Restoring the base volume keeps the next play from scaling an already scaled
                // value.
                info.audio.volume = info.volume;
            }

            list.Remove(key);
        }

        Dictionary<int, AudioInfo> GetList(Type type)
        {
            Dictionary<int, AudioInfo> list =
                Type.BGM == type ? bgms :
                Type.UI  == type ? uis : fxs;

            return list;
        }

        void RemoveIfExist(AudioSource audio, Type type)
        {
            Evaluation.ASSERT(audio);

            if (null == audio)
                return;

            int key = audio.GetInstanceID();
            Dictionary<int, AudioInfo> list = GetList(type);

            AudioInfo info = null;
            list.TryGetValue(key, out info);
            if (null == info)
                return;

            if (null != info.audio)
            {
                info.audio.Stop();
                info.audio.volume = info.volume;
            }

            list.Remove(key);
        }

        void PauseAll(bool encludeBGM)
        {
            ProcessAllAudio(new Callback(this.Pause), encludeBGM);
        }

        void ResumeAll(bool encludeBGM)
        {
            ProcessAllAudio(new Callback(this.Resume), encludeBGM);
        }

        // 볼륨 값이 변경될 경우 오디오 볼륨 값이 변경된 채로 종료되는 문제가 발생
        // 이를 방지하기 위해 볼륨 값 변경 시에는 플레이중인 오디오의 볼륨 값도 변경해준다
        void Dirty()
        {
            // BGM is included, and paused sources are rescaled too, so they resume at the new
            // level.
            ProcessAllAudio(new Callback(this.ChangeVolume), true);

            // NGUI Sound Volume Refresh
            NGUITools.soundVolume = uiVolume;
        }

        void ChangeVolume(AudioInfo info, float masterVol)
        {
            if (null == info || null == info.audio)
                return;

            // Example: base 0.8 with a new setting of 0.25 gives 0.2.
            info.audio.volume = masterVol * info.volume;
        }

        void Pause(AudioInfo info, float masterVol)
        {
            // Only playing sources are paused and flagged; sources that were already silent stay
            // unflagged, so Resume will not start them.
            if (null != info && null != info.audio && info.audio.isPlaying)
            {
                info.audio.Pause();
                info.paused = true;
            }
        }

        void Resume(AudioInfo info, float masterVol)
        {
            if (null != info && null != info.audio)
            {
                // Only resumes sources that the pause stopped, so a source left untouched by the
                // pause keeps playing without a restart.
                if (info.paused && !info.audio.isPlaying)
                    info.audio.Play();
                info.paused = false;
            }
        }

        void ProcessAllAudio(Callback callback, bool encludeBGM)
        {
            foreach (KeyValuePair<int, AudioInfo> fx in fxs)
            {
                AudioInfo info = fx.Value;
                callback.Invoke(info, fxVolume);
            }

            foreach (KeyValuePair<int, AudioInfo> ui in uis)
            {
                AudioInfo info = ui.Value;
                callback.Invoke(info, uiVolume);
            }

            // FX and UI are always visited, and BGM only when asked.
            if (false == encludeBGM)
                return;

            foreach (KeyValuePair<int, AudioInfo> bgm in bgms)
            {
                AudioInfo info = bgm.Value;
                callback.Invoke(info, bgmVolume);
            }
        }
    }
}
