using UnityEngine;

/// <summary>
/// 让他自动消失
/// </summary>
public class EffAutoDisable : MonoBehaviour
{
    public float secShow = 0;
    public float secShowMax = 0;
    public Coroutine coroutineTiming = null;

    // Start is called before the first frame update
    void Start()
    {

    }
    public void Show()
    {
        // Calling Hide first stops any running countdown, so a repeated Show restarts from
        // secShowMax.
        this.Hide();
        secShow = secShowMax;
        if (coroutineTiming == null)
        {
            coroutineTiming = CoroutineManager.Instance.StartCoroutineEffAutoDisable(this);
        }
        // The object is activated after its coroutine starts; the coroutine runs on
        // CoroutineManager, so deactivating this object does not stop it.
        this.gameObject.SetActive(true);

    }
    public void Hide()
    {
        secShow = 0;
        if (coroutineTiming != null)
        {
            CoroutineManager.Instance.MyStopCoroutine(coroutineTiming);
        }
        coroutineTiming = null;
        this.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
