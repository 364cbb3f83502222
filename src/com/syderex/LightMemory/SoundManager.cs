/*
 * Plays sound effects and background music through audio sources. Awake loads the listed effect
 * clips from Resources into soundFxPool. Start applies the volumes saved in ConfigManager. Music
 * clips are loaded into bgMusicPool the first time each track plays. PlaySound and StopAllSounds
 * use the AudioSource found on this GameObject, music uses bgAudioSource, and volume setters act
 * on soundFXSource and bgAudioSource, with music set to half the stored value.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Zenject;


namespace com.syderex.LightMemory{
	public class SoundManager : MonoBehaviour {

		public AudioSource soundFXSource;
		public AudioSource bgAudioSource;

		[Inject] ConfigManager mConfigManager;

		/// <summary>
		/// Picks a random value of enum T. Random.Range with int bounds excludes the upper bound,
		/// so index A.Length never occurs.
		/// </summary>
		private static T GetRandomEnum<T>()
		{
			Array A = Enum.GetValues(typeof(T));
			return (T)A.GetValue(UnityEngine.Random.Range(0, A.Length));
		}

		public SoundManager ()
		{

		}



		/// <summary>
		/// Dictionary.Add throws ArgumentException on a duplicate key. A missing resource stores
		/// null here instead of failing.
		/// </summary>
		private void Awake(){
			soundFxPool.Add(ESoundFX.sound_alllevelcompleted, Resources.Load("_Audios/SoundFx/sound_alllevelcompleted") as AudioClip);

			soundFxPool.Add(ESoundFX.sound_button, Resources.Load("_Audios/SoundFx/sound_button") as AudioClip);

			soundFxPool.Add(ESoundFX.sound_canon, Resources.Load("_Audios/SoundFx/sound_canon") as AudioClip);

			soundFxPool.Add(ESoundFX.sound_click, Resources.Load("_Audios/SoundFx/sound_click") as AudioClip);

			soundFxPool.Add(ESoundFX.sound_deadelectric, Resources.Load("_Audios/SoundFx/sound_deadelectric") as AudioClip);

			soundFxPool.Add(ESoundFX.sound_deadpalus, Resources.Load("_Audios/SoundFx/sound_deadpalus") as AudioClip);

			soundFxPool.Add(ESoundFX.sound_failed, Resources.Load("_Audios/SoundFx/sound_failed") as AudioClip);

			soundFxPool.Add(ESoundFX.sound_finishgate, Resources.Load("_Audios/SoundFx/sound_finishgate") as AudioClip);

			soundFxPool.Add(ESoundFX.sound_getkey, Resources.Load("_Audios/SoundFx/sound_getkey") as AudioClip);

			soundFxPool.Add(ESoundFX.sound_getstar, Resources.Load("_Audios/SoundFx/sound_getstar") as AudioClip);

			soundFxPool.Add(ESoundFX.sound_handle, Resources.Load("_Audios/SoundFx/sound_handle") as AudioClip);

			soundFxPool.Add(ESoundFX.sound_jump, Resources.Load("_Audios/SoundFx/sound_jump") as AudioClip);

			soundFxPool.Add(ESoundFX.sound_levelunlock, Resources.Load("_Audios/SoundFx/sound_levelunlock") as AudioClip);

			soundFxPool.Add(ESoundFX.sound_pushobject, Resources.Load("_Audios/SoundFx/sound_pushobject") as AudioClip);

			soundFxPool.Add(ESoundFX.sound_succeed, Resources.Load("_Audios/SoundFx/sound_succeed") as AudioClip);

			soundFxPool.Add(ESoundFX.sound_timeback, Resources.Load("_Audios/SoundFx/sound_timeback") as AudioClip);

			soundFxPool.Add(ESoundFX.sound_timechange, Resources.Load("_Audios/SoundFx/sound_timechange") as AudioClip);

			soundFxPool.Add(ESoundFX.sound_timeslowdown, Resources.Load("_Audios/SoundFx/sound_timeslowdown") as AudioClip);

			soundFxPool.Add(ESoundFX.sound_timespeedup, Resources.Load("_Audios/SoundFx/sound_timespeedup") as AudioClip);

			soundFxPool.Add(ESoundFX.sound_timestop, Resources.Load("_Audios/SoundFx/sound_timestop") as AudioClip);

			soundFxPool.Add(ESoundFX.sound_walk, Resources.Load("_Audios/SoundFx/sound_walk") as AudioClip);

			soundFxPool.Add(ESoundFX.sound_getmagic, Resources.Load("_Audios/SoundFx/sound_getmagic") as AudioClip);

			soundFxPool.Add(ESoundFX.sound_changeposition, Resources.Load("_Audios/SoundFx/sound_changeposition") as AudioClip);

			soundFxPool.Add(ESoundFX.sound_electricball, Resources.Load("_Audios/SoundFx/sound_electricball") as AudioClip);

			soundFxPool.Add(ESoundFX.sound_deadcanon, Resources.Load("_Audios/SoundFx/sound_deadcanon") as AudioClip);

			soundFxPool.Add(ESoundFX.sound_pause, Resources.Load("_Audios/SoundFx/sound_pause") as AudioClip);

			soundFxPool.Add(ESoundFX.sound_purchasesuccess, Resources.Load("_Audios/SoundFx/sound_purchasesuccess") as AudioClip);

			soundFxPool.Add(ESoundFX.sound_starwin_01, Resources.Load("_Audios/SoundFx/sound_starwin_01") as AudioClip);

			soundFxPool.Add(ESoundFX.sound_starwin_02, Resources.Load("_Audios/SoundFx/sound_starwin_02") as AudioClip);

			soundFxPool.Add(ESoundFX.sound_starwin_03, Resources.Load("_Audios/SoundFx/sound_starwin_03") as AudioClip);
		}



		// Use this for initialization
		void Start () {
			// Runs after this object's Awake. A stored music volume of 1 sets bgAudioSource to
			// 0.5.
			SetSoundFXVolume (mConfigManager.soundVolume);
			SetBgMusicVolume (mConfigManager.bgMusicVolume);
		}
			
		private Dictionary<ESoundFX, AudioClip> soundFxPool = new Dictionary<ESoundFX, AudioClip> ();
		/// <summary>
		/// Music clip cache, filled by PlayBgMusic on first use of each track and never cleared.
		/// </summary>
		private Dictionary<ESoundBgMusic, AudioClip> bgMusicPool = new Dictionary<ESoundBgMusic, AudioClip> ();

		/// <summary>
		/// Unknown effects are ignored. A looping effect replaces the source's clip and restarts
		/// it, so only one looping effect plays at a time. A one-shot effect leaves the current
		/// clip in place and can overlap others, but it turns off looping on that source.
		/// </summary>
		public void PlaySound(ESoundFX sound_fx, bool isLoop = false){
			if (soundFxPool.ContainsKey (sound_fx)) {
				if (isLoop) {
					GetComponent<AudioSource> ().clip = soundFxPool [sound_fx];
					GetComponent<AudioSource> ().loop = true;
					GetComponent<AudioSource> ().Play ();
				} else {
					GetComponent<AudioSource> ().loop = false;
					GetComponent<AudioSource> ().PlayOneShot (soundFxPool [sound_fx]);
				}
			}
		}

		public void PlaySoundUIButtonClick(){
			PlaySound (ESoundFX.sound_click);
		}

		/// <summary>
		/// Calls Stop on the AudioSource found on this GameObject. Music on bgAudioSource keeps
		/// playing unless it is that same component.
		/// </summary>
		public void StopAllSounds(){
			GetComponent<AudioSource> ().Stop ();
		}

		public void PlayRandomBgMusic(){
			var bgMusicArr = new ESoundBgMusic[]{ ESoundBgMusic.music_Game1, 
				ESoundBgMusic.music_Game2, ESoundBgMusic.music_Game3,
				ESoundBgMusic.music_Game4, ESoundBgMusic.music_Game5};
			// Random.Range with int bounds excludes the upper bound, so idx runs from 0 to 4 and
			// each of the five tracks is equally likely.
			int idx = UnityEngine.Random.Range (0, bgMusicArr.Length);
			PlayBgMusic (bgMusicArr [idx]);

		}

		/// <summary>
		/// Tracks load from Resources by name on first use, as Awake loads the effects, and play
		/// looping on the music source.
		/// </summary>
		public void PlayBgMusic(ESoundBgMusic bg_music){
			if (!bgMusicPool.ContainsKey (bg_music)) {
				// The path uses the enum name, so music_Game2 loads "_Audios/BgMusic/music_Game2".
				// A missing asset caches null.
				bgMusicPool.Add (bg_music, Resources.Load ("_Audios/BgMusic/" + bg_music) as AudioClip);
			}
			bgAudioSource.clip = bgMusicPool [bg_music];
			bgAudioSource.loop = true;
			bgAudioSource.Play ();
		}


		/// <summary>
		/// True stops the music; false calls Play again, which starts the current clip from its
		/// beginning.
		/// </summary>
		public void ToggleBgMusic(bool isOff){
			if (isOff) {
				bgAudioSource.Stop ();
			} else {
				bgAudioSource.Play ();
			}
		}


		/// <summary>
		/// true sets effects to 1 and music to 0.5, and false mutes both. Config keeps music at the
		/// value SetBgMusicVolume halves (1 or 0), and is saved.
		/// </summary>
		public void ToggleSound(bool isOff){
			// isOff receives the toggle's isOn value from MenuUIController.ToggleSound, so true
			// means sound on.
			if (isOff) {
				soundFXSource.volume = 1f;
				bgAudioSource.volume = 0.5f;
			} else {
				soundFXSource.volume = 0;
				bgAudioSource.volume = 0;
			}
			mConfigManager.bgMusicVolume = isOff ? 1f : 0f;
			// The effects volume is saved as read back from the source, so it is 1 or 0.
			mConfigManager.soundVolume = soundFXSource.volume;
			mConfigManager.SaveAllConfig ();
		}


		/// <summary>
		/// AudioSource.volume is clamped by Unity to the range 0 to 1.
		/// </summary>
		public void SetSoundFXVolume(float val){
			soundFXSource.volume = val;
		}

		/// <summary>
		/// Music plays at half the given value, so 0.6 becomes 0.3. ToggleSound matches this by
		/// pairing 0.5 on the source with 1 in config.
		/// </summary>
		public void SetBgMusicVolume(float val){
			bgAudioSource.volume = val * 0.5f;
		}
	}
}
