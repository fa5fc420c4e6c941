using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's music, sound effects and voices from Resources/Sound, one Sound object each,
/// and keeps track of them: BGMSnd is the music, SFXList every sound made, voiceList the voices.
/// Other objects also run their coroutines here, since it lives across scenes.
/// </summary>
public class AudioManager : Singleton<AudioManager> {

	public enum TYPE
	{
		SFX,
		BGM,
		VOICE,
	}

	/// <summary>
	/// Sounds that keep playing with the music when the effects are switched off.
	/// </summary>
	public static class en_SFX
	{
		public const TYPE Pawn = TYPE.BGM;
	}

	public static Sound BGMSnd;
	public static List<Sound> SFXList = new List<Sound>();
	public List<Sound> voiceList = new List<Sound>();

	private const string SoundPath = "Sound/";
	private const string LobbyBGM = "TCG_LOBBY_low";

	void Awake()
	{
		if (transform.parent == null)
			DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Makes a Sound for the clip at path (under Resources) without playing it. Music replaces the
	/// current BGMSnd.
	/// </summary>
	public Sound GetAudioClip(string path, bool bLoop, bool bAutoRemove, SoundType soundType)
	{
		string clipName = path.Substring(path.LastIndexOf('/') + 1);
		GameObject obj = new GameObject(clipName);
		obj.transform.parent = transform;

		AudioSource source = obj.AddComponent<AudioSource>();
		source.clip = Resources.Load(path) as AudioClip;
		source.loop = bLoop;
		source.volume = 1f;

		Sound snd = obj.AddComponent<Sound>();
		snd.type = (soundType == SoundType.BGM) ? TYPE.BGM : TYPE.SFX;
		snd.bAutoRemove = bAutoRemove;
		SFXList.Add(snd);

		if (snd.type == TYPE.BGM)
		{
			if (BGMSnd != null)
				BGMSnd.Remove();
			BGMSnd = snd;
		}
		return snd;
	}

	public IEnumerator SetAudioClip(string clipName, float delay = 0.001f, float volume = 1f)
	{
		yield return new WaitForSeconds(delay);

		if (string.IsNullOrEmpty(clipName) || !Singleton<GameData>.GetInstance.on_off_Snd)
			yield break;

		Sound snd = GetAudioClip(SoundPath + clipName, false, true, SoundType.SFX);
		snd.audio.volume = volume;
		snd.Play();
	}

	/// <summary>
	/// Plays a voice line; with bStopVoice the voices already playing are cut first.
	/// </summary>
	public IEnumerator SetAudioClipOneShot(string clipName, bool bLoop = false, bool bStopVoice = true, float delay = 0.001f)
	{
		yield return new WaitForSeconds(delay);

		if (string.IsNullOrEmpty(clipName) || !Singleton<GameData>.GetInstance.on_off_Snd)
			yield break;

		if (bStopVoice)
			RemoveAllVoiceSnd();

		Sound snd = GetAudioClip(SoundPath + clipName, bLoop, !bLoop, SoundType.SFX);
		snd.type = TYPE.VOICE;
		voiceList.Add(snd);
		snd.Play();
	}

	/// <summary>
	/// Starts the named music unless it is already the music; it is made even while music is off,
	/// so switching the option on resumes it.
	/// </summary>
	public IEnumerator SetAudioClipBGM(string clipName)
	{
		if (BGMSnd != null && BGMSnd.name == clipName)
		{
			if (Singleton<GameData>.GetInstance.on_off_BGM && !BGMSnd.audio.isPlaying)
				BGMSnd.Play();
			yield break;
		}

		Sound snd = GetAudioClip(SoundPath + clipName, true, false, SoundType.BGM);
		snd.Play();
		yield return null;
	}

	/// <summary>
	/// Plays a creature's sound for an animation: its own sound name, or else one named after its
	/// type, attribute and evolution step.
	/// </summary>
	public IEnumerator SetCreatureAudioClip(CardElements.en_type type, CardElements.en_attribute attribute, string sound, int subSeq, AnimationManager.en_action action)
	{
		string clipName;
		if (string.IsNullOrEmpty(sound) || sound.Trim() == "0")
			clipName = type + "_" + attribute + "_" + subSeq + "_" + action;
		else
			clipName = sound.Trim() + "_" + action;

		yield return StartCoroutine(SetAudioClip(clipName, 0.001f, 1f));
	}

	/// <summary>
	/// Music for a scene: the lobby music in the lobby and the scenes reached from it; the battle
	/// and the login scenes start their own.
	/// </summary>
	public void SceneChange(GameElements.en_scene scene)
	{
		switch (scene)
		{
			case GameElements.en_scene.Lobby:
			case GameElements.en_scene.CardDeck:
			case GameElements.en_scene.Shop:
			case GameElements.en_scene.Adventure:
				StartCoroutine(SetAudioClipBGM(LobbyBGM));
				break;
		}
	}

	/// <summary>
	/// Every sub-scene of the lobby keeps the lobby music.
	/// </summary>
	public void SceneChange(GameElements.en_subScene subScene)
	{
		StartCoroutine(SetAudioClipBGM(LobbyBGM));
	}

	public void RemoveAllSound()
	{
		for (int i = SFXList.Count - 1; i >= 0; i--)
		{
			if (SFXList[i] != null)
				SFXList[i].Remove();
		}
		SFXList.Clear();
		voiceList.Clear();

		if (BGMSnd != null)
			BGMSnd.Remove();
		BGMSnd = null;
	}

	public void RemoveAllVoiceSnd()
	{
		for (int i = voiceList.Count - 1; i >= 0; i--)
		{
			if (voiceList[i] != null)
				voiceList[i].Remove();
		}
		voiceList.Clear();
	}

	/// <summary>
	/// Stops the voice with this clip name if it is still playing; true if there was one.
	/// </summary>
	public bool RemoveVoiceListContain(string clipName)
	{
		for (int i = 0; i < voiceList.Count; i++)
		{
			if (voiceList[i] != null && voiceList[i].name == clipName)
			{
				voiceList[i].Remove();
				return true;
			}
		}
		return false;
	}
}
