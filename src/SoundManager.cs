/*
 * Plays game audio through three AudioSources: one for background music, one for overlapping
 * effects and one for looped sound, all reached through a static Instance found on first use. The
 * sound and music toggles set source volumes to full or silent and copy the resulting flag into
 * GameStats. Muting changes only volume, so clips keep playing silently.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour
{

    private static SoundManager instance;

    public static SoundManager Instance
    {
        get
        {
            if (instance == null)
            {
                // The lookup is cached; if no SoundManager is in the scene, this returns null and
                // searches again on the next access.
                instance = FindObjectOfType<SoundManager>();
            }
            return instance;
        }
    }
    private SoundManager() { }

    public AudioSource BGM;
    public AudioSource oneshot;
    public AudioSource loop;

    public AudioClip mainMenuBGM;
    public AudioClip gamePlayBGM;
    public AudioClip button_Click;
    public AudioClip strike;
    public AudioClip pocket;
    public AudioClip foul;
    public AudioClip game_Win;
    public AudioClip game_lose;
    public bool toggle1;
    public bool toggle2;

    void Start()
    {

    }

    void Update()
    {
    }

    public void Play_BGM(AudioClip clip)
    {
        // Setting the clip and calling Play restarts the track from its beginning, even when the
        // same clip is passed again.
        BGM.clip = clip;
        BGM.Play();
    }

    public void Play_OneShot(AudioClip clip)
    {
        // PlayOneShot lets effects overlap without replacing the source's clip.
        oneshot.PlayOneShot(clip);
    }

    public bool ToggleSound(bool value)
    {
        if (value)
        {
            oneshot.volume = 1f;
            loop.volume = 1f;
            toggle1 = true;

        }
        else
        {
            oneshot.volume = 0f;
            loop.volume = 0f;
            toggle1 = false;
        }
        // This needs a GameStats component on GameManager's object.
        GameManager.Instance.gameObject.GetComponent<GameStats>().IsSoundOn = toggle1;
        return toggle1;
    }


    public bool ToggleMusic(bool value)
    {
        if (value)
        {
            BGM.volume = 1f;
            toggle2 = true;
        }
        else
        {
            BGM.volume = 0f;
            toggle2 = false;
        }
        GameManager.Instance.gameObject.GetComponent<GameStats>().IsMusicOn = toggle2;
        return toggle2;
    }
}
