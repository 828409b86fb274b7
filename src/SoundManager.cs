/*
 * Plays game audio through three AudioSources found on UI objects: one for background music, one
 * for interface sounds and one for the XP sound, plus positional one-shot effects. A single lazily
 * created instance holds them; Reset drops it so the next Instance access looks the sources up
 * again. A mute flag silences music, interface and XP sounds but not positional effects, and
 * unmuting restarts the current menu track. Effect and music volumes are read from PlayerPrefs
 * whenever a clip starts.
 */
using System.Collections.Generic;
using UnityEngine;

// Class to handle playing sounds in the game.
// It manages a background music player and a UI player
public sealed class SoundManager 
{
	static SoundManager Inst;

    /// <summary>
    /// Path for default battle music in the game
    /// </summary>
    public const string DEFAULT_BATTLE_MUSIC = "assets://sounds-music/forest spirit";

	private AudioSource Background;
	private AudioSource UISound;
    private AudioSource XPSound;
	/// <summary>
	/// Name of the track last requested, used to skip restarting music that is already set; cleared
	/// on mute so unmuting plays again.
	/// </summary>
	private string lastPlayedMusic;
    private bool IsMusicMuted = false;

	public string Menu_Music = string.Empty;
    public List<string> Menu_Music_List = new List<string>()
    {
        "assets://sounds-music/happy place",
        "assets://sounds-music/wind of thought",
        "assets://sounds-music/magnets and apples",
        "assets://sounds-music/bird algorythms",
        "assets://sounds-music/a day on the sun"
    };



    private SoundManager()
    {
		// The three sources are fetched once here, so a rebuilt UI needs Reset before they are
		// fetched again.
		Background = UIManager.Instance.Find ("BackgroundMusic").GetComponent<AudioSource>();
		UISound =  UIManager.Instance.Find ("UISounds").GetComponent<AudioSource>();
        XPSound = UIManager.Instance.Find("XPSound").GetComponent<AudioSource>();
	}
	
	public static SoundManager Instance 
    {
		get 
        {
			if (Inst == null) 
            {
				Inst = new SoundManager ();
			}
			return Inst;
		}
	}
	
    public static void Reset()
    {
		Inst = null;
	}
	
    public void Update()
    {
	}

    public void PlaySound(string soundName, GameObject gameObject)
    {
        PlaySound(soundName, gameObject.transform.position);
    }

    public void PlaySound(string soundName, Vector3 position)
    {
		AudioClip clip = ResourceManager.Instance.LoadResource<AudioClip> (soundName);
		if (clip != null)
        {
            // Effects use the SoundEffectsVolume preference, 1 when unset, and ignore the mute
            // flag.
            float volume = PlayerPrefs.GetFloat("SoundEffectsVolume", 1);
            AudioSource.PlayClipAtPoint (clip, position , volume);
		}
	}

    public void PlayUISound(string soundName)
    {
        if (UISound != null && !IsMusicMuted)
        {
            AudioClip clip = ResourceManager.Instance.LoadResource<AudioClip>(soundName);
            if (clip != null)
            {
                float volume = PlayerPrefs.GetFloat("SoundEffectsVolume", 1);
                UISound.PlayOneShot(clip, volume);
            }
            else
            {
                GameLogic.DebugLogError("Could not play sound " + (soundName ?? "null"));
            }
        }
    }
    #region XP Sound
    /// <summary>
    /// Play or stop the xp generation sound
    /// </summary>
	public void PlayXPSound(bool play)
    {
        if (XPSound != null)
        {
            // Stopping is allowed while muted; only starting is blocked.
            if (play == false)
            {
                XPSound.Stop();
            }
            else if (!IsMusicMuted)
            {
                XPSound.Play();
            }
        }
    }
    #endregion

    /// <summary>
    /// Pauses and un pauses background music
    /// </summary>
    public void PauseBackground(bool pause)
    {
        if (Background != null)
        {
            if (pause)
            {
                Background.Pause();
            }
            else
            {
                Background.UnPause();
            }
        }
    }

    // Toggles music mute from current value,then resets the music to
    // play or stop
    public void ToggleMusicMute()
    {
        IsMusicMuted = !IsMusicMuted;
        if (IsMusicMuted)
        {
            if (Background != null)
            {
                Background.Stop();
                // Clearing the name makes the next SetBackgroundMusic load and play even the same
                // track.
                lastPlayedMusic = null;
            }
        }
        else
        {
            // Unmuting plays Menu_Music, which is empty unless set directly or by SetNewMenuMusic.
            SetBackgroundMusic(Menu_Music);
        }
    }

    // Play the given music for background music 
    public void SetBackgroundMusic(string musicName)
    {
        if (Background != null && !IsMusicMuted)
        {
            if (musicName != lastPlayedMusic)
            {
                // The name is stored before loading, so a track that failed to load is not retried
                // until another name is requested.
                lastPlayedMusic = musicName;
                AudioClip clip = ResourceManager.Instance.LoadResource<AudioClip>(musicName);
                if (clip != null)
                {
                    Background.clip = clip;
                    // Music volume defaults to 0.2 when no preference is stored.
                    float volume = PlayerPrefs.GetFloat("MusicVolume", 0.2f);
                    SetBackgroundVolume(volume);
                    Background.Play();
                }
                else
                {
                    GameLogic.DebugLogError("Could not play music " + (musicName ?? "null"));
                }


            }
        }
    }

    /// <summary>
    /// Grab randon entry to play from Menu_Music_List to play
    /// </summary>
    public void SetNewMenuMusic()
    {
        // Range with ints excludes the upper bound, so the index runs 0..Count-1; with five tracks
        // it is 0 to 4.
        int rndIndex = UnityEngine.Random.Range(0, Menu_Music_List.Count);
        Menu_Music = Menu_Music_List[rndIndex];
        SetBackgroundMusic(Menu_Music_List[rndIndex]);
    }

    /// <summary>
    /// Set music volume for background music
    /// </summary>
    public void SetBackgroundVolume(float volume)
    {
        // Volume changes are ignored while muted.
        if (Background != null && !IsMusicMuted) 
        {  
			Background.volume = volume;
		}
	}
}
