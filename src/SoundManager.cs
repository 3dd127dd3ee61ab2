using UnityEngine;

public class SoundManager : MonoBehaviour 
{
	AudioSource _musicSource;				// Reference to the music source

	AudioSource[] _channelSource;			// References to the sound sources
	int _channelIndex;						// Index of the current sound being played

	AudioClip _musicClip;					// Current music clip
	
	#region Default MonoBehaviour  methods
	
	// Use this for initialization
	void Awake() 
	{
		// Persists across scene loads, so music and the channel pool survive the switch between
		// "Menu" and game scenes.
		DontDestroyOnLoad(this);
		
		gameObject.AddComponent<AudioListener>();

		// Music setup
		_musicSource = gameObject.AddComponent<AudioSource>();
		_musicSource.loop = true;
		_musicSource.volume = 0.8f;
		
		// Sounds setup
		_channelSource = new AudioSource[4];
		
		// Channel pool of four, so up to four sounds can overlap; PlaySound wraps its index with %
		// 4 to match this length.
		_channelIndex = 0;
		
		_channelSource[0] = gameObject.AddComponent<AudioSource>();
		_channelSource[0].loop = false;
		_channelSource[0].volume = 1f;
		
		_channelSource[1] = gameObject.AddComponent<AudioSource>();
		_channelSource[1].loop = false;
		_channelSource[1].volume = 1f;
		
		_channelSource[2] = gameObject.AddComponent<AudioSource>();
		_channelSource[2].loop = false;
		_channelSource[2].volume = 1f;
		
		_channelSource[3] = gameObject.AddComponent<AudioSource>();
		_channelSource[3].loop = false;
		_channelSource[3].volume = 1f;
	}
	
	#endregion
	
	#region Public accessible methods
	
	/// <summary>
	/// Plays the music
	/// </summary>
	/// <param name="music">Music name</param>
	public void PlayMusic(string music)
	{
		// Check if new clip is the same as the current one
		if (_musicClip != null && _musicClip.name.Equals(music))
		{
			return;
		}
		
		// Stop the current clip
		_musicSource.Stop();
		Resources.UnloadAsset(_musicClip);
		_musicClip = null;
		
		// Load and start the new clip
		_musicClip = Resources.Load("Audio/" + music) as AudioClip;
		// The name is set to the requested name so the same-clip check above compares against what
		// callers pass. Throws if nothing is found under "Audio/".
		_musicClip.name = music;
		
		_musicSource.clip = _musicClip;
		_musicSource.Play();
	}
	
	/// <summary>
	/// Stops the music.
	/// </summary>
	public void StopMusic()
	{
		// Nothing loaded means nothing to stop or unload; calling this twice is harmless.
		if (_musicClip == null)
		{
			return;
		}
		
		_musicSource.Stop();
		Resources.UnloadAsset(_musicClip);
		_musicClip = null;
	}
	
	/// <summary>
	/// Sets the music volume.
	/// </summary>
	/// <param name="volume">Music volume</param>
	public void SetMusicVolume(float volume)
	{
		_musicSource.volume = volume;
	}
	
	/// <summary>
	/// Sets the sound volume.
	/// </summary>
	/// <param name="volume">Sound volume</param>
	public void SetSoundVolue(float volume)
	{
		for (int i = 0; i < _channelSource.Length; i ++)
		{
			// Applies one volume to every channel; the music source is left unchanged.
			_channelSource[i].volume = volume;
		}
	}

	/// <summary>
	/// Plays the sound specified by clip
	/// </summary>
	/// <param name="clip">Sound clip</param>
	public void PlaySound(AudioClip clip)
	{
		_channelSource[_channelIndex].clip = clip;
		_channelSource[_channelIndex].Play();
		
		// Round-robin over the four channels: a fifth sound started while four play cuts off the
		// oldest one.
		_channelIndex = (_channelIndex + 1) % 4;
	}
	
	#endregion
}
