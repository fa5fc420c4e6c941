/// <summary>
/// Whether AudioManager.GetAudioClip makes music or a sound effect.
/// </summary>
public enum SoundType
{
	BGM,
	SFX,
}
