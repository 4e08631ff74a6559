/*
 * Manages the car display and the airdrop timer on the start panel. Init finds the CarsModel
 * container and starts a random 60–89 s countdown. RefreshStage shows one model by index. Update
 * counts down and shows the airdrop once, unless the guide is pending or the airdrop is already
 * visible.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIStage : MonoBehaviour
{
    public float secAirdrop = 0;
    public float secAirdropMax = 0;

    public Button btn2ChooseCar;

    public GameObject goIconDoubleReward;

    public Transform fatherModels;

    public Airdrop airdrop;

    void Start()
    {
        btn2ChooseCar.onClick.AddListener(ShowChooseCar);
    }

    public void Init()
    {
        fatherModels = GameObject.Find("CarsModel").transform;
        // Random.Range with ints excludes the maximum, so this gives whole seconds from 60 to 89.
        secAirdropMax = Random.Range(60, 90);
        secAirdrop = secAirdropMax;
    }

    //双倍奖励
    public void ShowDoubleReward()
    {
        goIconDoubleReward.SetActive(true);
    }
    public void HideDoubleReward()
    {
        goIconDoubleReward.SetActive(false);
    }

    public void RefreshStage(int index)
    {
        // The loop stops at childCount - 1, so the last child is never toggled. An index outside
        // 0..childCount-2 hides every other child.
        for (int i = 0; i < fatherModels.childCount - 1; i++)
        {
            fatherModels.GetChild(i).gameObject.SetActive(index == i);
        }
    }

    public void ShowChooseCar()
    {
        VoiceManager.Instance.PlayClick();
        UIManager.Instance.PushPanel(UIPanelType.CHOOSE_PAGE);
    }

    public void StartAirdorpTiming()
    {
        secAirdropMax = Random.Range(60, 90);
        secAirdrop = secAirdropMax;
    }
    private void Update()
    {
        AirdropUpdate();
    }

    public void AirdropUpdate()
    {
        if (GameData.Dynamic.keyNewPlayer > 0) return;
        if (airdrop.gameObject.activeSelf) return;
        if (secAirdrop > 0)
        {
            if (secAirdrop > Time.deltaTime)
            {
                secAirdrop -= Time.deltaTime;
            }
            else
            {
                airdrop.Show();
                // secAirdrop stays 0 afterwards, so no further airdrop appears until
                // StartAirdorpTiming resets it.
                secAirdrop = 0;
            }
        }
    }
}
