/*
 * Plays game music and sound effects on fixed AudioSources and applies two persisted on/off
 * switches as volume. Start reads the saved switches from GameData.Dynamic and applies them, while
 * the KeyMusic and KeySound setters apply a new value and save it. Muting only sets volume to 0,
 * so sources keep playing silently. Each Play method stops its source, swaps the clip and starts
 * again; win, sell, blend and both countdown sounds share asSoundEffect1, so each cuts off the
 * previous one.
 */
using UnityEngine;

public class VoiceManager : MonoBehaviour
{
    public static VoiceManager Instance;

    /// <summary>背景音乐静音</summary>
    private bool keyMusic;
    /// <summary>音效静音</summary>
    private bool keySound;

    /// <summary>背景音乐_AU</summary>
    public AudioSource asBGM;
    /// <summary>音效1_AU</summary>
    public AudioSource asSoundCar1;
    public AudioSource asSoundCar2;
    public AudioSource asSoundWeather;
    public AudioSource asSoundEffect1;
    public AudioSource asSoundEffect2;

    public AudioClip acMusicBG;
    public AudioClip acMusicGame;
    public AudioClip acSoundCarRun;
    public AudioClip acSoundCarDrift;
    public AudioClip acSoundWin;
    public AudioClip acSoundSell;
    public AudioClip acSoundCountdown;
    public AudioClip acSoundCountdownEnd;
    public AudioClip acSoundBlend;
    public AudioClip acSoundClick;


    /// <summary>
    /// Setting either property applies the volume at once and writes the value into
    /// GameData.Dynamic, then saves it.
    /// </summary>
    public bool KeyMusic
    {
        get { return keyMusic; }
        set
        {
            keyMusic = value;
            IsMuteMusic();
            GameData.Dynamic.keyMusic = keyMusic;
            GameData.Dynamic.SaveKeyMusic();
        }
    }
    public bool KeySound
    {
        get { return keySound; }
        set
        {
            keySound = value;
            IsMuteSound();
            GameData.Dynamic.keySound = keySound;
            GameData.Dynamic.SaveKeySound();
        }
    }

    private void Awake()
    {
        Instance = this;
    }
    private void Start()
    {
        // The fields are set directly rather than through the properties, so startup applies the
        // saved volumes without saving them again.
        keyMusic = GameData.Dynamic.keyMusic;
        keySound = GameData.Dynamic.keySound;
        IsMuteMusic();
        IsMuteSound();
    }


    /// <summary>
    /// 开启背景音乐静音
    /// </summary>
    public void IsMuteMusic()
    {
        if (keyMusic)
        {
            NoMuteMusic();
        }
        else
        {
            MuteMusic();
        }
    }
    public void IsMuteSound()
    {
        if (keySound)
        {
            NoMuteSound();
        }
        else
        {
            MuteSound();
        }
    }


    /// <summary>
    /// 静音背景音乐
    /// </summary>
    public void MuteMusic()
    {
        asBGM.volume = 0;
    }
    /// <summary>
    /// 静音音效
    /// </summary>
    public void MuteSound()
    {
        // The weather source is muted and unmuted with the others, though no method here plays
        // anything on it.
        asSoundCar1.volume = 0;
        asSoundCar2.volume = 0;
        asSoundWeather.volume = 0;
        asSoundEffect1.volume = 0;
        asSoundEffect2.volume = 0;
    }
    /// <summary>
    /// 取消静音背景音乐
    /// </summary>
    public void NoMuteMusic()
    {
        asBGM.volume = 1;
    }

    /// <summary>
    /// 取消静音音效
    /// </summary>
    public void NoMuteSound()
    {
        asSoundCar1.volume = 1;
        asSoundCar2.volume = 1;
        asSoundWeather.volume = 1;
        asSoundEffect1.volume = 1;
        asSoundEffect2.volume = 1;
    }

    /// <summary>
    /// 车辆启动
    /// </summary>
    public void PlayCarRun()
    {
        // Stopping first and reassigning the clip means a repeated call restarts the run sound
        // from its beginning; PlayCarDrift does the same on asSoundCar2.
        if (asSoundCar1.isPlaying) asSoundCar1.Stop();
        asSoundCar1.clip = acSoundCarRun;
        asSoundCar1.Play();
    }
    /// <summary>
    /// 暂停当前AudioSource_Car_1
    /// </summary>
    public void PauseCar1()
    {
        asSoundCar1.Pause();
    }
    /// <summary>
    /// 重新播放当前AudioSource_Car_1
    /// </summary>
    public void RePlayCar1()
    {
        asSoundCar1.Play();
    }
    /// <summary>
    /// 停止当前AudioSource_Car_1
    /// </summary>
    public void StopAsSoundCar1()
    {
        asSoundCar1.Stop();
    }



    /// <summary>
    /// 车辆漂移
    /// </summary>
    public void PlayCarDrift()
    {
        if (asSoundCar2.isPlaying) asSoundCar2.Stop();
        asSoundCar2.clip = acSoundCarDrift;
        asSoundCar2.Play();
    }
    /// <summary>
    /// 暂停当前AudioSource_Car_2
    /// </summary>
    public void PauseCar2()
    {
        asSoundCar2.Pause();
    }
    /// <summary>
    /// 重新播放当前AudioSource_Car_2
    /// </summary>
    public void RePlayCar2()
    {
        asSoundCar2.Play();
    }
    /// <summary>
    /// 停止当前AudioSource_Car_2
    /// </summary>
    public void StopAsSoundCar2()
    {
        asSoundCar2.Stop();
    }


    /// <summary>
    /// 成功
    /// </summary>
    public void PlayWin()
    {
        if (asSoundEffect1.isPlaying) asSoundEffect1.Stop();
        asSoundEffect1.clip = acSoundWin;
        asSoundEffect1.Play();
    }
    /// <summary>
    /// 卖出
    /// </summary>
    public void PlaySell()
    {
        if (asSoundEffect1.isPlaying) asSoundEffect1.Stop();
        asSoundEffect1.clip = acSoundSell;
        asSoundEffect1.Play();
    }
    /// <summary>
    /// 合成
    /// </summary>
    public void PlayBlend()
    {
        if (asSoundEffect1.isPlaying) asSoundEffect1.Stop();
        asSoundEffect1.clip = acSoundBlend;
        asSoundEffect1.Play();
    }

    /// <summary>
    /// 倒计时
    /// </summary>
    public void PlayCountdown()
    {
        if (asSoundEffect1.isPlaying) asSoundEffect1.Stop();
        asSoundEffect1.clip = acSoundCountdown;
        asSoundEffect1.Play();
    }
    /// <summary>
    /// 倒计时结束
    /// </summary>
    public void PlayCountdownEnd()
    {
        if (asSoundEffect1.isPlaying) asSoundEffect1.Stop();
        asSoundEffect1.clip = acSoundCountdownEnd;
        asSoundEffect1.Play();
    }

    /// <summary>
    /// 按钮
    /// </summary>
    public void PlayClick()
    {
        // The click has its own source, so it never interrupts the win, sell, blend or countdown
        // sounds on asSoundEffect1.
        if (asSoundEffect2.isPlaying) asSoundEffect2.Stop();
        asSoundEffect2.clip = acSoundClick;
        asSoundEffect2.Play();
    }

    /// <summary>
    /// 播放首页背景音乐
    /// </summary>
    public void PlayFPBGM()
    {
        // Both music clips loop on asBGM; StopFPBGM and StopGameBGM each stop asBGM whichever clip
        // is on it.
        if (asBGM.isPlaying) asBGM.Stop();
        asBGM.clip = acMusicBG;
        asBGM.loop = true;
        asBGM.Play();
    }
    /// <summary>
    /// 停止首页背景音乐
    /// </summary>
    public void StopFPBGM()
    {
        asBGM.Stop();
    }
    /// <summary>
    /// 播放游戏背景音乐
    /// </summary>
    public void PlayGameBGM()
    {
        if (asBGM.isPlaying) asBGM.Stop();
        asBGM.clip = acMusicGame;
        asBGM.loop = true;
        asBGM.Play();
    }
    /// <summary>
    /// 停止游戏背景音乐
    /// </summary>
    public void StopGameBGM()
    {
        asBGM.Stop();
    }
}
