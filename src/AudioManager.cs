/*
 * Keeps one persistent sound player that loads clips from Resources/Sounds by enum name and plays
 * them through the AudioSource components on its own object. Awake keeps the first instance and
 * destroys any later copy. In a scene whose name contains "Menu" every clip loads at once;
 * elsewhere one clip loads per frame, and play requests made before loading ends are logged and
 * dropped. The first AudioSource carries looping music and the rest serve as a pool for one-shot
 * effects, with volumes taken from PlayerData.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    private AudioClip[] allSounds;
    private AudioSource[] allAudioSources;
    private bool isInitialized = false;

    /// <summary>
    /// The surviving object keeps its loaded clips across scene loads, so a later copy is destroyed
    /// instead of loading again.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;

            // * We dont need to wait the full source loading to save time, only for the first that loads in the main menu ofc xdd
            if (SceneManager.GetActiveScene().name.Contains("Menu"))
            {
                LoadAllSoundsOneFrame();
            }
            else
            {
                StartCoroutine(LoadAllSounds());
            }
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    // * Coroutine theyre so cool
    private IEnumerator LoadAllSounds()
    {
        // Slot i holds the clip named after Sounds value i, so casting an enum value to int
        // indexes it directly.
        allSounds = new AudioClip[24];

        for (int i = 0; i < 24; i++)
        {
            allSounds[i] = Resources.Load<AudioClip>(string.Format("Sounds/{0}", System.Enum.GetName(typeof(Sounds), i)));
            // Yields after each load, spreading the work across frames; isInitialized stays false
            // until the loop ends.
            yield return new WaitForEndOfFrame();
        }
        allAudioSources = GetComponents<AudioSource>();

        isInitialized = true;
    }

    private void LoadAllSoundsOneFrame()
    {
        allSounds = new AudioClip[24];

        for (int i = 0; i < 24; i++)
        {
            allSounds[i] = Resources.Load<AudioClip>(string.Format("Sounds/{0}", System.Enum.GetName(typeof(Sounds), i)));
        }
        allAudioSources = GetComponents<AudioSource>();

        isInitialized = true;
    }

    // * Methods
    public void StartMusic(Sounds music)
    {
        if (!isInitialized)
        {
            Debug.Log("sounds not initialized");
            return;
        }
        AudioSource backgroundSource = allAudioSources[0];
        backgroundSource.clip = allSounds[(int)music];
        backgroundSource.Play();
        backgroundSource.loop = true;
        backgroundSource.volume = PlayerData.MusicVolume;
    }
    public void StartSound(Sounds sound, float pitch, float volumeScale = 1)
    {
        if (!isInitialized)
        {
            Debug.Log("sounds not initialized");
            return;
        }
        AudioSource freeAudioSource = GetFreeAudioSource();
        if (freeAudioSource == null)
        {
            return;
        }
        freeAudioSource.clip = allSounds[(int)sound];
        freeAudioSource.Play();
        freeAudioSource.loop = false;
        freeAudioSource.pitch = pitch;
        freeAudioSource.volume = PlayerData.SoundsVolume * volumeScale;
    }

    /// <summary>
    /// Searches from index 1, skipping the music source, and returns the first idle source. If
    /// every one is busy it reuses source 1 and cuts off its sound; with four sources and 1 to 3
    /// playing, source 1 is returned. Null comes back only when there is no second source.
    /// </summary>
    private AudioSource GetFreeAudioSource()
    {
        int length = allAudioSources.Length;
        for (int i = 1; i < length; i++)
        {
            if (!allAudioSources[i].isPlaying)
            {
                return allAudioSources[i];
            }
            if (i == length - 1)
            {
                return allAudioSources[1];
            }
        }
        Debug.Log("No free audio source");
        return null;
    }

    // * Volume

    public void UpdateMasterVolume()
    {
        // Music stops below 0.06 rather than playing almost silently, and on a later raise it
        // resumes only if a clip was set earlier.
        if (PlayerData.MusicVolume < 0.06f)
        {
            allAudioSources[0].Stop();
        }
        else if (!allAudioSources[0].isPlaying && allAudioSources[0].clip != null)
        {
            allAudioSources[0].Play();
        }
        allAudioSources[0].volume = PlayerData.MusicVolume;

        int length = allAudioSources.Length;
        for (int i = 1; i < length; i++)
        {
            AudioSource source = allAudioSources[i];

            // Effects stop only at exactly zero volume; any other value just rescales them,
            // including ones already playing.
            if (PlayerData.SoundsVolume == 0 && source.isPlaying)
            {
                source.Stop();
            }
            source.volume = PlayerData.SoundsVolume;
        }
    }

    /// <summary>
    /// Static entry for settings changes; it logs and does nothing when no instance exists yet.
    /// </summary>
    public static void UpdateMasters()
    {
        if (instance == null)
        {
            Debug.Log("UpdateVolume instance == null");
            return;
        }
        instance.UpdateMasterVolume();
    }

    // * Callers
    public static void PlayMusic(Sounds music)
    {
        if (instance == null)
        {
            Debug.Log("sounds instance == null");
            return;
        }
        instance.StartMusic(music);
    }

    public static void PlaySound(Sounds sound, float pitch = 1, float volumeScale = 1)
    {
        if (instance == null)
        {
            Debug.Log("sounds instance == null");
            return;
        }
        instance.StartSound(sound, pitch, volumeScale);
    }
}

public enum Sounds
{
    AttachCrate, BattleTheme, Button, CollectPowerUp, DetachCrate, DroneUpgrade, Lose, MachineGun, MenuTheme, OpenToolbox, OpponentFound, PowerUpUpgrade, Reward, Slide, Spawn, Stun, TeleportPowerUp, Win
}
