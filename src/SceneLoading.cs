/*
 * Loads the scene named nameNextScene asynchronously with activation held back, and shows a fixed
 * 20% until loading reaches 0.9. It then waits one real-time second and tweens the fill image to
 * full with DOTween, updating the percentage text as it goes. Only when the tween completes does
 * it allow the scene to activate.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;


public class SceneLoading : MonoBehaviour
{
    public string nameNextScene;
    public float valLoad;
    public Image imgProgress;
    public TextMeshProUGUI textLoading;
    AsyncOperation async;

    private void Start()
    {
        StartCoroutine(LoadScene());
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator LoadScene()
    {
        async = SceneManager.LoadSceneAsync(nameNextScene);
        async.allowSceneActivation = false;

        WaitForSecondsRealtime delay = new WaitForSecondsRealtime(1);

        while (!async.isDone)
        {
            // Unity holds progress at 0.9 while allowSceneActivation is false, so reaching 0.9
            // means the load has finished and only activation remains.
            if (async.progress < 0.9f)
            {
                valLoad = async.progress;
                imgProgress.fillAmount = 0.2f;
                textLoading.text = string.Format("{0}%", 20);
            }
            else
            {
                valLoad = 1f;

                yield return delay;
                imgProgress.DOFillAmount(1, 0.5f).OnUpdate(() =>
                {
                    textLoading.text = string.Format("{0}%", (int)(imgProgress.fillAmount * 100));
                }).OnComplete(() =>
                {
                    textLoading.text = string.Format("{0}%", 100);
                    async.allowSceneActivation = true;
                });
            }
            yield return null;
        }
    }
}
