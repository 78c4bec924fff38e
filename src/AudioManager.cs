/*
 * Plays a sound when a name is assigned to MusicName. Each name gets its own AudioSource on this
 * object, made on first use with the clip from Resources/Sounds/<name>. Only the background music
 * loops.
 */
using UnityEngine;
using System.Collections.Generic;

// The main camera's sounds: one AudioSource a clip from Resources/Sounds, looping background music, effects muted by the sound switch.
public class AudioManager : MonoBehaviour {

	public enum eMusicName {
		BgMusic,
		UIClick,
		CountDown,
		Good,
		Nice,
		Great,
		Wonderful,
		Prefect,
		Crisp,
		Cheer,
		Vortex,
		Fail,
		Update,
		Bomb,
		Tornado,
		HeroAttack,
		MonsterBeAttack,
		HeroBeAttack,
		Ding,
		GoldAddition,
		CatchEgg,
		Poisoning,
		CatchOther,
		BreakEgg,
		Warning,
		FlyChickenLeg,
		GotoSuperScene
	}

	private Dictionary<eMusicName, AudioSource> sources = new Dictionary<eMusicName, AudioSource>();

	public eMusicName MusicName {
		set {
			// Background music skips the voice switch; the music switch is checked only once, in
			// Start. Assigning a name again restarts its source.
			if (value != eMusicName.BgMusic && !GlobalDataManager.gameSetting.voiceSwitch) {
				return;
			}
			GetSource(value).Play();
		}
	}

	void Start() {
		if (GlobalDataManager.gameSetting.musicSwitch) {
			MusicName = eMusicName.BgMusic;
		}
	}

	public void stopSound(eMusicName name) {
		GetSource(name).Stop();
	}

	/// <summary>
	/// A missing or non-audio resource leaves the source without a clip.
	/// </summary>
	private AudioSource GetSource(eMusicName name) {
		AudioSource source;
		if (!sources.TryGetValue(name, out source)) {
			source = gameObject.AddComponent<AudioSource>();
			source.clip = Resources.Load("Sounds/" + name) as AudioClip;
			source.loop = name == eMusicName.BgMusic;
			sources.Add(name, source);
		}
		return source;
	}
}
