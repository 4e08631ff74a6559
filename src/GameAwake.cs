/*
 * Startup bootstrap: Awake initializes GameData and the UI root, then sets the target frame rate
 * from the inspector value; StartSaveTime starts the save-time coroutine only once.
 */
using UnityEngine;

/// <summary>
/// 游戏运行启动时调用的脚本类
/// </summary>
public class GameAwake : MonoBehaviour
{
    public static GameAwake Instance;
    public bool KeyAd = false;
    private void Awake()
    {
        Instance = this;
        GameData.Init();
        UIRoot.Instance.OnInit();
        Application.targetFrameRate = this.frameMax;

    }
    public int frameMax;

    public Coroutine coroutineSaveTime = null;
    public void StartSaveTime()
    {
        if (coroutineSaveTime == null)
        {
            coroutineSaveTime = CoroutineManager.Instance.StartCoroutineSaveTime();
        }
    }
}
