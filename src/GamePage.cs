/*
 * Game-screen panel that plays a 3-2-1 countdown on entry and then starts the car. OnEnterDo
 * chains three one-second DOTween tweens on the time field. Each completion plays a sound, swaps
 * which countdown image is visible and restarts a shrink tween on the image holder. The last
 * completion hides the images and calls Run on the car. Every frame, Update shows the level
 * progress as a whole percentage.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


//游戏界面面板
public class GamePage : BasePanel
{
    public override void OnEnter()//重写进入方法
    {
        base.OnEnter();
        OnEnterDo();
        CameraManager.Instance.ShowLightScene();
        VoiceManager.Instance.PlayGameBGM();
    }

    //当初始化的时候执行的内容
    public void OnEnterDo()
    {
        Set2RTip(false);
        Set2LTip(false);

        VoiceManager.Instance.PlayCountdown();
        // time starts at 3, and each chained tween lowers it by one over one second: 3 to 2, 2 to
        // 1, 1 to 0.
        time = 3;
        goImgsCountdown.SetActive(true);
        imgCountdown[0].SetActive(false);
        imgCountdown[1].SetActive(false);
        // Index 2 is shown first and index 0 last, so the list runs from the final countdown step
        // to the first.
        imgCountdown[2].SetActive(true);
        goImgsCountdown.transform.localScale = Vector3.one;
        goImgsCountdown.transform.DOScale(0.5f, .5f);
        // SetUpdate(false) ties the tween to scaled time, so with Time.timeScale at 0 the
        // countdown stops and the car does not start.
        DOTween.To(() => time, x => time = x, 2, 1).SetUpdate(false).OnComplete(delegate ()//倒计时
        {
            VoiceManager.Instance.PlayCountdown();
            imgCountdown[0].SetActive(false);
            imgCountdown[1].SetActive(true);
            imgCountdown[2].SetActive(false);
            goImgsCountdown.transform.localScale = Vector3.one;
            goImgsCountdown.transform.DOScale(0.5f, .5f);
            DOTween.To(() => time, x => time = x, 1, 1).SetUpdate(false).OnComplete(delegate ()
            {
                VoiceManager.Instance.PlayCountdown();
                imgCountdown[0].SetActive(true);
                imgCountdown[1].SetActive(false);
                imgCountdown[2].SetActive(false);
                goImgsCountdown.transform.localScale = Vector3.one;
                goImgsCountdown.transform.DOScale(0.5f, .5f);
                DOTween.To(() => time, x => time = x, 0, 1).SetUpdate(false).OnComplete(delegate ()
                {
                    VoiceManager.Instance.PlayCountdownEnd();
                    imgCountdown[0].SetActive(false);
                    imgCountdown[1].SetActive(false);
                    imgCountdown[2].SetActive(false);
                    // The car starts only after all three tweens have completed, about three
                    // seconds of scaled time after entry.
                    GameManager.Instance.tfCar.GetComponent<Car>().Run();
                    goImgsCountdown.SetActive(false);
                });
            });
        });
    }

    public override void OnExit()//重写退出方法
    {
        base.OnExit();
        CameraManager.Instance.ShowLightUI();
    }
    public override void OnPause()//重写暂停
    {
        base.OnPause(); ;
    }
    public override void OnResume()//重写回复方法
    {
        base.OnResume();
    }
    #region 新手引导
    public Text levelText;
    public GameObject goImgsCountdown;
    public float time;

    public GameObject goGuideTip2R;
    public GameObject goGuideTip2L;

    public List<GameObject> imgCountdown;
    #endregion
    public void Update()
    {
        // The progress value is scaled by 100 and kept between 0 and 100, then rounded by the "0"
        // format: 0.456 shows as "46%", and any value above 1 shows as "100%".
        float level = Mathf.Clamp((GameManager.Instance.GetLevelNum() * 100f), 0, 100);
        levelText.text = level.ToString("0") + "%";
    }


    public void Set2RTip(bool b)
    {
        goGuideTip2R.SetActive(b);
    }

    public void Set2LTip(bool b)
    {
        goGuideTip2L.SetActive(b);
    }

    public void SetTextLevel(bool b)
    {
        levelText.gameObject.SetActive(b);
    }
}
