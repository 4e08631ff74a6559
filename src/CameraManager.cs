/*
 * Points a singleton scene camera at a target every late frame and follows it, using a fixed high
 * offset during play and an eased close framing once a win is flagged. It also switches between
 * two exclusive light objects and sets the background color from GameManager's palette.
 */
using UnityEngine;
using DG.Tweening;
public class CameraManager : MonoBehaviour
{
    public static CameraManager Instance;
    public bool isLeft;
    public bool isWin;
    public GameObject goLightUI, goLightScene;
    public Transform target;

    public Camera camera;

    void Awake()
    {
        Instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {

    }
    public void ShowLightUI()
    {
        goLightUI.SetActive(true);
        goLightScene.SetActive(false);
    }
    public void ShowLightScene()
    {
        goLightUI.SetActive(false);
        goLightScene.SetActive(true);
    }
    public void SetCameraColor(int index) {
        camera.backgroundColor = GameManager.Instance.colors[index];
    }
    void Update() {

    }
    private void LateUpdate() {
        if (null == target)
        {
            return;
        }
        // Once the target is at y -5 or lower the camera stops turning and moving, so a falling
        // car is left behind.
        if (target.position.y <= -5) {
            return;
        }
        // Each frame the camera turns by a fraction 3×deltaTime of the remaining angle, e.g. 0.05
        // at 60 fps.
        Quaternion rot = Quaternion.LookRotation(  target.position -this.transform.position);
        rot = Quaternion.Euler(rot.eulerAngles - new Vector3(0, 0, 0));
        this.transform.rotation = Quaternion.Slerp(this.transform.rotation, rot, 3f*Time.deltaTime);
        if (target != null && !isWin) {
            // During play the position snaps every frame to target + (20, 22, -20) with no
            // smoothing.
            Vector3 posTarget = target.position + new Vector3(20f, 22, -20f);
            this.transform.position = posTarget;
            return;
        }
        if (isWin && !isLeft) {
            // After a win the camera eases toward target + (6, 1.5, -10) at the same 3×deltaTime
            // rate.
            this.transform.position = Vector3.Lerp(this.transform.position, target.position + new Vector3(6, 1.5f, -10), 3f * Time.deltaTime);
            return;
        }
        if (isWin && isLeft) {
            this.transform.position = Vector3.Lerp(this.transform.position, target.position + new Vector3(6, 1.5f, -10), 3f * Time.deltaTime);
            return;
        }
    }
}
