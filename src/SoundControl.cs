/*
 * Plays background music and sound effects through two AudioSources it adds to its own object, and
 * wires on/off buttons that store the choices in PlayerPrefs under Sound and Music. Muting sets
 * the volume to 0, so the looping music keeps playing silently and is heard again as soon as it is
 * switched back on. When no sound buttons are assigned, the music setting also drives the effects.
 * The last instance to run Awake becomes nInstace.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundControl : MonoBehaviour
{
    public static SoundControl nInstace;

    /// <summary>
    /// The music buttons are used without null checks, so both must be assigned. The sound pair is
    /// optional, but when PlayerSoundBtnObj is set, CleanSoundBtnObj must be set too.
    /// </summary>
    public Transform PlayerMusicBtnObj, CleanMusicBtnObj;

    public Transform PlayerSoundBtnObj, CleanSoundBtnObj;

    // 音频资源数组
    public AudioClip[] sounds;

    private AudioSource sfxAudio;
    private AudioSource musicAudio;

    private const string bgSound = "bg";

    void Awake()
    {
        // nInstace is assigned only at the end of Awake, so this check sees any earlier instance,
        // and a later SoundControl does not add listeners.
        if (nInstace == null)
        {
            PlayerMusicBtnObj.GetComponent<Button>().onClick.AddListener(() =>
            {
                PlayerMusicBtn();
            });
            CleanMusicBtnObj.GetComponent<Button>().onClick.AddListener(() =>
            {
                CleanMusicBtn();
            });
            if (PlayerSoundBtnObj != null)
            {
                PlayerSoundBtnObj.GetComponent<Button>().onClick.AddListener(() =>
                {
                    PlayerSoundBtn();
                });
                CleanSoundBtnObj.GetComponent<Button>().onClick.AddListener(() =>
                {
                    CleanSoundBtn();
                });
            }
        }

        // Both sources must exist before initSoundBtn, because SetPlaySound and SetPlayMusic write
        // their volumes.
        sfxAudio = gameObject.AddComponent<AudioSource>();
        musicAudio = gameObject.AddComponent<AudioSource>();

        sfxAudio.playOnAwake = false;
        musicAudio.playOnAwake = false;
        musicAudio.loop = true;

        // 设置按钮初始状态
        initSoundBtn();

        // 播放背景音乐
        PlaySound(musicAudio , GetAudioClip(bgSound));

        nInstace = this;
    }

    // 播放音效
    public void PlaySoundEffect(string soundName)
    {
        PlaySound(sfxAudio , GetAudioClip(soundName));
    }

    // 初始化按钮状态
    public void initSoundBtn()
    {
        // For each setting, a stored 1 or a missing key means on and hides the Player button; any
        // other stored value means off and hides the Clean button. The button that is not hidden
        // keeps the state the scene gave it.
        if (PlayerSoundBtnObj != null)
        {
            if (PlayerPrefs.HasKey("Sound"))
            {
                if (PlayerPrefs.GetInt("Sound") == 1)
                {
                    PlayerSoundBtnObj.gameObject.SetActive(false);
                    SetPlaySound(true);
                }
                else
                {
                    CleanSoundBtnObj.gameObject.SetActive(false);
                    SetPlaySound(false);
                }
            }
            else
            {
                PlayerSoundBtnObj.gameObject.SetActive(false);
                SetPlaySound(true);
            }
        }

        if (PlayerPrefs.HasKey("Music"))
        {
            if (PlayerPrefs.GetInt("Music") == 1)
            {
                PlayerMusicBtnObj.gameObject.SetActive(false);
                SetPlayMusic(true);
            }
            else
            {
                CleanMusicBtnObj.gameObject.SetActive(false);
                SetPlayMusic(false);
            }
        }
        else
        {
            PlayerMusicBtnObj.gameObject.SetActive(false);
            SetPlayMusic(true);
        }
    }

    // 通过名字获取音效片段
    public AudioClip GetAudioClip(string audioNmae)
    {
        // Searches linearly by clip name and returns the first match; an unknown name logs an
        // error and returns null, which PlaySound then assigns as the clip.
        for (int i = 0 ; i < sounds.Length ; i++)
        {
            if (sounds[i].name == audioNmae)
                return sounds[i];
        }
        Debug.LogError("输入名字有错，请检查:" + audioNmae);
        return null;
    }

    public void PlayerSoundBtn()
    {
        PlayerPrefs.SetInt("Sound" , 1);
        PlayerPrefs.Save();
        PlayerSoundBtnObj.gameObject.SetActive(false);
        CleanSoundBtnObj.gameObject.SetActive(true);
        SetPlaySound(true);
    }

    public void CleanSoundBtn()
    {
        PlayerPrefs.SetInt("Sound" , 0);
        PlayerPrefs.Save();
        PlayerSoundBtnObj.gameObject.SetActive(true);
        CleanSoundBtnObj.gameObject.SetActive(false);
        SetPlaySound(false);
    }

    public void PlayerMusicBtn()
    {
        PlayerPrefs.SetInt("Music" , 1);
        PlayerPrefs.Save();
        PlayerMusicBtnObj.gameObject.SetActive(false);
        CleanMusicBtnObj.gameObject.SetActive(true);
        SetPlayMusic(true);
    }

    public void CleanMusicBtn()
    {
        PlayerPrefs.SetInt("Music" , 0);
        PlayerPrefs.Save();
        PlayerMusicBtnObj.gameObject.SetActive(true);
        CleanMusicBtnObj.gameObject.SetActive(false);
        SetPlayMusic(false);
    }

    // 开关音效
    public void SetPlaySound(bool isPlay)
    {
        if (isPlay)
        {
            sfxAudio.volume = 1;
        }
        else
        {
            sfxAudio.volume = 0;
        }
    }

    // 开关音乐
    public void SetPlayMusic(bool isPlay)
    {
        // Without a separate sound toggle, the music toggle also mutes or unmutes the effects.
        if (PlayerSoundBtnObj == null)
        {
            SetPlaySound(isPlay);
        }

        if (isPlay)
        {
            musicAudio.volume = 1;
        }
        else
        {
            musicAudio.volume = 0;
        }
    }

    // 播放
    public void PlaySound(AudioSource nAudioSource , AudioClip nAudioClip)
    {
        nAudioSource.clip = nAudioClip;
        nAudioSource.Play();
    }
}
