using UnityEngine;

/// <summary>
/// One playing clip: an object named after the clip under AudioManager, with its AudioSource.
/// Music follows GameData's music option, the rest its sound option; a sound made to remove itself
/// goes away once it has played to its end or been stopped.
/// </summary>
public class Sound : MonoBehaviour {

	public AudioManager.TYPE type;
	public bool bAutoRemove;

	private bool _bStarted;
	private float _endTime = -1f;

	public AudioSource audio
	{
		get { return GetComponent<AudioSource>(); }
	}

	public void Play()
	{
		bool bOn = (type == AudioManager.TYPE.BGM) ? Singleton<GameData>.GetInstance.on_off_BGM : Singleton<GameData>.GetInstance.on_off_Snd;
		if (!bOn)
		{
			if (bAutoRemove)
				Remove();
			return;
		}

		audio.Play();
		_bStarted = true;
		float length = (audio.clip != null) ? audio.clip.length : 0f;
		_endTime = audio.loop ? float.MaxValue : Time.realtimeSinceStartup + length;
	}

	public void Pause()
	{
		audio.Pause();
		_endTime = -1f;
	}

	public void Stop()
	{
		audio.Stop();
		_endTime = -1f;
	}

	public void Remove()
	{
		Stop();
		AudioManager.SFXList.Remove(this);
		Singleton<AudioManager>.GetInstance.voiceList.Remove(this);
		if (AudioManager.BGMSnd == this)
			AudioManager.BGMSnd = null;
		Destroy(gameObject);
	}

	void Update()
	{
		if (bAutoRemove && _bStarted && (_endTime < 0f || Time.realtimeSinceStartup >= _endTime))
			Remove();
	}
}
