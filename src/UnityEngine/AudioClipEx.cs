/*
 * Named clip handles load their clip from the Sfx resources folder on first use and hand playback
 * to a static player, which keeps 25 audio sources on one host object. Sources 0 and 1 are kept
 * for music: 0 holds the current track and 1 the incoming track during a crossfade. Sound effects
 * take the first idle source from index 2 up. Fades are flags that FixedUpdate advances with one
 * shared timer, so Initialize must run before any play, stop or fade call. The sound and music
 * switches are saved in PlayerPrefs.
 */
using UnityEngine;

namespace UnityEngine
{
	/// <summary>
	/// Shared music handles, each named after the resource it loads from under Sfx.
	/// </summary>
	public class Musics
	{
		public static readonly Music music_menu = new Music("music_menu");
		public static readonly Music music_ingame1 = new Music("music_game");
		public static readonly Music music_ingame2 = new Music("music_game2");
		public static readonly Music music_shop = new Music("music_shop");
	}

	/// <summary>
	/// Shared effect handles; because they are static, each keeps its loaded clip until Release is
	/// called.
	/// </summary>
	public class Sounds
	{
		public static readonly Sound snd_ambiant_jungle = new Sound("snd_ambiant_jungle");
		public static readonly Sound snd_ambiant_desert = new Sound("snd_ambiant_desert");
		public static readonly Sound snd_ambiant_mountain = new Sound("snd_ambiant_mountain");

		public static readonly Sound snd_fireman_jump = new Sound("snd_fireman_jump");
		public static readonly Sound snd_fireman_shoot_loop = new Sound("snd_fireman_shoot_loop");
		public static readonly Sound snd_fireman_jetpack_use = new Sound("snd_fireman_jetpack_use");
		public static readonly Sound snd_fireman_jetpack_end = new Sound("snd_fireman_jetpack_end");
		public static readonly Sound snd_fireman_loss_life = new Sound("snd_fireman_loss_life");
		public static readonly Sound snd_fireman_dead = new Sound("snd_fireman_dead");
		public static readonly Sound snd_fireman_shoot_end = new Sound("snd_fireman_shoot_end");

		public static readonly Sound snd_mob1_extinguish = new Sound("snd_mob1_extinguish");
		public static readonly Sound snd_mob1_kill = new Sound("snd_mob1_kill");

		public static readonly Sound snd_mob2_detect = new Sound("snd_mob2_detect");
		public static readonly Sound snd_mob2_kill = new Sound("snd_mob2_kill");

		public static readonly Sound snd_mob3_detect = new Sound("snd_mob3_detect");
		public static readonly Sound snd_mob3_kill = new Sound("snd_mob3_kill");

		public static readonly Sound snd_mob4_detect = new Sound("snd_mob4_detect");
		public static readonly Sound snd_mob4_kill = new Sound("snd_mob4_kill");

		public static readonly Sound snd_mob5_shoot = new Sound("snd_mob5_shoot");
		public static readonly Sound snd_mob5_kill = new Sound("snd_mob5_kill");

		public static readonly Sound snd_mob6_detect = new Sound("snd_mob6_detect");
		public static readonly Sound snd_mob6_kill = new Sound("snd_mob6_kill");

		public static readonly Sound snd_ig_survivor = new Sound("snd_ig_survivor");
		public static readonly Sound snd_ig_goodjob = new Sound("snd_ig_goodjob");
		public static readonly Sound snd_ig_checkpoint = new Sound("snd_ig_checkpoint");
		public static readonly Sound snd_ig_teleport = new Sound("snd_ig_teleport");
		public static readonly Sound snd_ig_coin = new Sound("snd_ig_coin");
		public static readonly Sound snd_ig_hidden = new Sound("snd_ig_hidden");
		public static readonly Sound snd_ig_talky = new Sound("snd_ig_talky");
		public static readonly Sound snd_ig_notif = new Sound("snd_ig_notif");
		public static readonly Sound snd_ig_switch = new Sound("snd_ig_switch");

		public static readonly Sound snd_ui_play = new Sound("snd_ui_play");
		public static readonly Sound snd_ui_select = new Sound("snd_ui_select");
		public static readonly Sound snd_ui_postit = new Sound("snd_ui_postit");
		public static readonly Sound snd_ui_shop_ok = new Sound("snd_ui_shop_ok");
		public static readonly Sound snd_ui_shop_nok = new Sound("snd_ui_shop_nok");

		public static readonly Sound snd_ui_shop_talk01 = new Sound("snd_ui_shop_talk01");
		public static readonly Sound snd_ui_shop_talk02 = new Sound("snd_ui_shop_talk02");
		public static readonly Sound snd_ui_shop_talk03 = new Sound("snd_ui_shop_talk03");
		public static readonly Sound snd_ui_shop_talk04 = new Sound("snd_ui_shop_talk04");
		
		public static readonly Sound snd_ig_saved1 = new Sound("snd_ig_saved1");
		public static readonly Sound snd_ig_saved2 = new Sound("snd_ig_saved2");
		public static readonly Sound snd_ig_saved3 = new Sound("snd_ig_saved3");
	}


	public abstract class AudioClipEx {
		private bool _loaded;
		private string _name;
		private AudioClip _clip;


		private AudioClipEx () { }

		public AudioClipEx (string pName) {
			_name = pName;
			_loaded = false;
		}
		public string name { get { return _name;} }
		public bool isLoaded { get { return _loaded;} }
		/// <summary>
		/// Matches any source by clip name, and reports false whenever sound is disabled, even for
		/// a music handle.
		/// </summary>
		public bool isPlaying { get { return AudioPlayerEx.isThisSoundPlaying(this);} }
		public AudioClip clip {
			get{
				// _loaded is set even when the load returns null, so a missing asset is not looked
				// up again until Release.
				if(!_loaded){
					_clip = (AudioClip)Resources.Load("Sfx/"+_name, typeof(AudioClip));
					_loaded = true;
				}
				return _clip;
			}
		}
		/// <summary>
		/// Does nothing if the clip is not loaded; otherwise drops the cached reference and forces
		/// a collection, and the next clip access loads it again.
		/// </summary>
		public void Release() {
			if (_loaded) {
				_loaded = false;
				_clip = null;
				System.GC.Collect();
			}
		}

		public abstract void Play(float volume = 1f, float pitch = 1f, bool loop = false);
		public abstract void Stop();

	}

	public class Sound : AudioClipEx {
		public Sound(string pName) : base(pName) {}

		public override void Play(float volume = 1f, float pitch = 1f, bool loop = false) {
			AudioPlayerEx.playSound(this, volume, pitch, loop);
		}

		public override void Stop() {
			AudioPlayerEx.stopSound(this);
		}
	}
	public class Music : AudioClipEx {
		public Music(string pName) : base(pName) {}

		/// <summary>
		/// Ignores pitch and loop: music always loops on source 0 and starts at once with no fade.
		/// </summary>
		public override void Play(float volume = 1f, float pitch = 1f, bool loop = false) {
			AudioPlayerEx.playMusic(this, 0f, volume);
		}
		public override void Stop() {
			AudioPlayerEx.stopMusic(this);
		}
		
		/// <summary>
		/// Crossfades from whatever is on source 0 to this track over pFade seconds.
		/// </summary>
		public void PlayFade(float pFade)
		{
			AudioPlayerEx.playFade2Music(this, pFade);
		}
	}


	public class AudioPlayerEx {
		private static bool soundEnabled;
		private static bool musicEnabled;
		private static GameObject gameObject;
		/// <summary>
		/// Index 0 is the current music, 1 the incoming crossfade track, and 2 onward are sound
		/// effects; 0 and 1 swap when a crossfade ends.
		/// </summary>
		private static AudioSource[] listAudio;

		//music
		private static bool fade2Music;
		private static bool fadeStop;
		private static bool fadePlay;
		private static bool fadePause;
		/// <summary>
		/// Elapsed seconds and total length of the running fade; every fade flag uses this one
		/// timer, so starting any fade restarts the count for the others.
		/// </summary>
		private static float timeCur;
		private static float timeFade;

		private AudioPlayerEx () { }


		/// <summary>
		/// Setting the flag stores 1 or 0 under the key and saves it at once.
		/// </summary>
		public static bool SoundEnabled {
			get{ return soundEnabled; }
			set{ 
				soundEnabled = value;
				PlayerPrefs.SetInt("sound", (!soundEnabled)? 0:1);
				PlayerPrefs.Save();
			}
		}

		public static bool MusicEnabled {
			get{ return musicEnabled; }
			set{
				musicEnabled = value;
				PlayerPrefs.SetInt("music", (!musicEnabled)? 0:1);
				PlayerPrefs.Save();
			}
		}

		/// <summary>
		/// Saved flags default to enabled when no key exists; 25 sources are added to the host, and
		/// the play, stop and fade methods all index this array.
		/// </summary>
		public static void Initialize(GameObject pGameObject) {
			gameObject = pGameObject;
			soundEnabled = PlayerPrefs.GetInt("sound", 1) == 1;
			musicEnabled = PlayerPrefs.GetInt("music", 1) == 1;
			listAudio = new AudioSource[25];
			for(int i=0; i<listAudio.Length;++i){
				AudioSource audioSource = gameObject.AddComponent<AudioSource>();
				audioSource.mute = false;
				audioSource.bypassEffects = false;
				audioSource.bypassListenerEffects = false;
				audioSource.bypassReverbZones = false;
				audioSource.loop = false;
				audioSource.playOnAwake = true;
				audioSource.priority = 128;
				audioSource.volume = 1f;
				audioSource.pitch = 1f;
				listAudio[i] = audioSource;
			}
		}

		public static bool isThisSoundPlaying(AudioClipEx clip) {
			if (!soundEnabled) return false;
			for(int i=0; i<listAudio.Length;++i){
				AudioSource audioSource = listAudio[i];
				if(audioSource!=null && audioSource.isPlaying && audioSource.clip!=null && audioSource.clip.name.Equals(clip.name)){
					return true;
				}
			}
			return false;
		}

		public static void playSound(AudioClipEx clip, float volume = 1f, float pitch = 1f, bool loop = false) {
			if (!soundEnabled) return;
			// Starts at 2 to leave both music sources alone; if all 23 effect sources are busy,
			// the sound is dropped without notice.
			for(int i=2; i<listAudio.Length;++i){
				AudioSource audioSource = listAudio[i];
				if(audioSource!=null && !audioSource.isPlaying){
					// Reading clip.clip triggers the lazy load.
					audioSource.clip = clip.clip;
					audioSource.loop = loop;
					audioSource.volume = volume;
					audioSource.pitch = pitch;
					audioSource.Play();
					return;
				}
			}
		}

		public static void stopSound(AudioClipEx clip) {
			for(int i=0; i<listAudio.Length;++i){
				AudioSource audioSource = listAudio[i];
				if(audioSource!=null && audioSource.isPlaying && audioSource.clip!=null && audioSource.clip.name.Equals(clip.name)){
					audioSource.Stop();
				}
			}
		}

		public static void playMusic(AudioClipEx clip, float fade = 0, float volume = 1f) {
			if(!musicEnabled) return;
			// An instant start plays at the given volume and cancels any fade-in or fade-out still
			// running.
			if (fade == 0f) {
				listAudio[0].volume = volume;
				listAudio[0].clip = clip.clip;
				listAudio[0].loop = true;
				listAudio[0].Play();
				fadePlay = false;
				fadeStop = false;
			} else {
				// The fade-in raises source 0 from 0 to 1 in FixedUpdate; the volume argument is
				// not used on this path.
				timeCur = 0f;
				timeFade = fade;
				fadePlay = true;
				listAudio[0].volume = 0f;
				listAudio[0].clip = clip.clip;
				listAudio[0].loop = true;
				listAudio[0].Play();
			}
		}

		/// <summary>
		/// Starts the new track silent on source 1. With fade 0, the first FixedUpdate step ends
		/// the crossfade, because timeCur is then above 0.
		/// </summary>
		public static void playFade2Music(AudioClipEx clip, float fade = 0) {
			if(!musicEnabled) return;
			timeCur = 0f;
			timeFade = fade;
			fade2Music = true;
			listAudio[1].volume = 0f;
			listAudio[1].clip = clip.clip;
			listAudio[1].loop = true;
			listAudio[1].Play();
		}

		/// <summary>
		/// Stops every source playing a clip of this name, effect sources included.
		/// </summary>
		public static void stopMusic(AudioClipEx clip) {
			for(int i=0; i<listAudio.Length;++i){
				AudioSource audioSource = listAudio[i];
				if(audioSource!=null && audioSource.isPlaying && audioSource.clip!=null && audioSource.clip.name.Equals(clip.name)){
					audioSource.Stop();
				}
			}
		}

		/// <summary>
		/// A positive fade fades out source 0 only; zero or less stops both music sources at once
		/// and cancels a crossfade.
		/// </summary>
		public static void stopMusic(float fade) {
			if (fade > 0f) {
				timeCur = 0f;
				fadeStop = true;
				timeFade = fade;
			} else {
				if (listAudio[0].clip != null) {
					listAudio[0].Stop();
				}
				fade2Music = false;
				listAudio[1].Stop();
			}
		}

		/// <summary>
		/// Does nothing if source 0 has never been given a clip.
		/// </summary>
		public static void pauseMusic(float fade = 0) {
			if(!musicEnabled) return;
			if (listAudio[0].clip != null) {
				if (fade == 0f) {
					listAudio[0].Pause();
					fadePause = false;
				} else {
					timeCur = 0f;
					timeFade = fade;
					fadePause = true;
				}
			}
		}
		
		/// <summary>
		/// Clears any pause fade first, so a resume that arrives during a fade-out-to-pause wins.
		/// </summary>
		public static void resumeMusic(float fade = 0) {
			if(!musicEnabled) return;
			if (listAudio[0].clip != null) {
				fadePause = false;
				if (fade == 0f) {
					listAudio[0].volume = 1f;
					listAudio[0].Play();
				} else {
					timeCur = 0f;
					timeFade = fade;
					fadePlay = true;
					listAudio[0].volume = 0f;
					listAudio[0].Play();
				}
			}
		}

		/// <summary>
		/// Each active fade adds one fixed step to the timer and turns it into a 0 to 1 ramp. With
		/// timeFade 2 and fixedDeltaTime 0.02, the ramp is 0.5 after 50 steps. If several fades run
		/// together, each adds the step, so the timer moves faster.
		/// </summary>
		public static void FixedUpdate() {
			float tValue;
			if (fade2Music) {
				timeCur += Time.fixedDeltaTime;
				if(timeCur > timeFade){
					tValue = 1f;
				}else{
					tValue = timeCur / timeFade;
				}
				listAudio[0].volume = 1f - tValue; 
				listAudio[1].volume = tValue;
				// At the end the old track stops and the two sources swap, so source 0 again holds
				// the current music and source 1 is free for the next crossfade.
				if (tValue == 1f) {
					listAudio[0].Stop();
					AudioSource tAudioSourceBuff = listAudio[0];
					listAudio[0] = listAudio[1];
					listAudio[1] = tAudioSourceBuff;
					fade2Music = false;
				}
			}
			if (fadeStop) {
				timeCur += Time.fixedDeltaTime;
				if(timeCur > timeFade){
					tValue = 0f;
				}else{
					tValue = 1f - timeCur / timeFade;
				}
				listAudio[0].volume = tValue;
				if (tValue == 0f) {
					listAudio[0].Stop();
					fadeStop = false;
				}
			}
			// Uses the same ramp as a fade-out, but pauses instead of stopping once the volume
			// reaches silence.
			if (fadePause) {
				timeCur += Time.fixedDeltaTime;
				if(timeCur > timeFade){
					tValue = 0f;
				}else{
					tValue = 1f - timeCur / timeFade;
				}
				listAudio[0].volume = tValue;
				if (tValue == 0f) {
					listAudio[0].Pause();
					fadePause = false;
				}
			}
			if (fadePlay) {
				timeCur += Time.fixedDeltaTime;
				if(timeCur > timeFade){
					tValue = 1f;
				}else{
					tValue = timeCur / timeFade;
				}
				// Fades in toward full volume 1, not toward any volume given earlier.
				listAudio[0].volume = tValue;
				if (tValue == 1f) {
					fadePlay = false;
				}
			}
		}

		/// <summary>
		/// Only flips and saves the flag; sounds already playing keep playing.
		/// </summary>
		public static void toggleSound() {
			if (soundEnabled) {
				SoundEnabled = false;
			} else {
				SoundEnabled = true;
			}
		}

		/// <summary>
		/// Turning music off also stops both music sources at once; turning it on restarts no
		/// track.
		/// </summary>
		public static void toggleMusic() {
			if (musicEnabled) {
				MusicEnabled = false;
				stopMusic(0f);
			} else {
				MusicEnabled = true;
			}
		}
	}
}
