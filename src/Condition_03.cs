/*
 * Reports progress toward clearing 10 levels, counting cleared levels as the current level minus
 * one, and refreshes whenever the cash page's panel index changes.
 */
using UniRx;
using UnityEngine;

public class Condition_03 : Module_Condition
{
    int Target = 10;
    // Start is called before the first frame update
    void Start()
    {
        CashPage.OpenPanelIndex.Subscribe(value =>
        {
            RefreshUI();
        });

    }


    public override void RefreshUI()
    {
        // Level 6 gives 5, a half-filled bar and the text 5/10.
        float now = (GameData.Dynamic.Level - 1);
        SliderImage.fillAmount = now / (Target * 1f);
        SliderText.text = string.Format("{0}/{1}", now, Target);

        if (now >= Target)
        {
            IsComplete = true;
        }
        else
        {
            IsComplete = false;
        }


    }

}
