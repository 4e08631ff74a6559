/*
 * Exit confirmation popup: it shows an interstitial ad once opened and quits the application when
 * the yes button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoxQuit : Box
{
    public Button btnY;

    public override void OnStart()
    {
        base.OnStart();
        btnY.onClick.AddListener(Quit);
    }

    public override void AfterShow()
    {
        base.AfterShow();

        AdControl.Instance.ShowIntAd("exit_game");
    }

    public void Quit()
    {
        Application.Quit();
    }
}
