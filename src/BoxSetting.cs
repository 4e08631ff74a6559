/*
 * Settings popup with music and sound toggles. Init copies the saved flags from GameData.Dynamic.
 * Each button flips its local flag, passes it to VoiceManager and swaps the on/off icons.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoxSetting : Box
{
    public bool keyMusic;
    public bool keySound;

    public Button btnVoice;
    public Button btnSound;

    public GameObject goVoiceOn;
    public GameObject goVoiceOff;

    public GameObject goSoundOn;
    public GameObject goSoundOff;

    public override void OnStart()
    {
        base.OnStart();

        btnVoice.onClick.AddListener(SetMusic);
        btnSound.onClick.AddListener(SetSound);

        Init();
    }

    public void Init()
    {
        // The flags are read only once, at start; after that they are tracked locally.
        keyMusic = GameData.Dynamic.keyMusic;
        keySound = GameData.Dynamic.keySound;

        goVoiceOn.SetActive(keyMusic);
        goVoiceOff.SetActive(!keyMusic);

        goSoundOn.SetActive(keySound);
        goSoundOff.SetActive(!keySound);
    }

    public void SetMusic()
    {
        keyMusic = !keyMusic;

        // This class writes nothing back to GameData; it only hands the value to VoiceManager.
        VoiceManager.Instance.KeyMusic = keyMusic;

        goVoiceOn.SetActive(keyMusic);
        goVoiceOff.SetActive(!keyMusic);

        VoiceManager.Instance.PlayClick();
    }

    public void SetSound()
    {
        keySound = !keySound;

        VoiceManager.Instance.KeySound = keySound;

        goSoundOn.SetActive(keySound);
        goSoundOff.SetActive(!keySound);

        VoiceManager.Instance.PlayClick();
    }

    private void Update()
    {
    }
}
