/*
 * Turntable helper. StartTurn can reskin the first six children with sprites and place them on a
 * circle of radius distance × width. It then spins the wheel five full turns plus a chosen or
 * random angle, and callback runs when the tween ends. It returns the slot index the spin targets.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public static class Extensions
{
    //转盘相关///////////////////////////////////////////////////////////////////////////////////////////////////
    //rangeNum 表示旋转到的格子
    public static int StartTurn(this RectTransform transTurntableTrans, float distance, float time, bool isRange, int rangeNum, TweenCallback callback = null, params Sprite[] sprites)
    {
        //最大边长
        float height = transTurntableTrans.sizeDelta.x;

        // Exactly six children are needed. When sprites are given, at least six entries are
        // required; an empty array clears the overrides.
        for (int j = 0; j < 6; j++)
        {
            Image img = transTurntableTrans.transform.GetChild(j).GetComponent<Image>();
            if (sprites.Length != 0)
            {
                img.overrideSprite = sprites[j];
            }
            else
            {
                img.overrideSprite = null;
            }
            if (distance != 0)
            {
                //半径
                float Radius = distance * height;
                // Slots sit 60° apart, going clockwise from the top: slot 1 at (R·√3/2, R/2) is
                // 60° right of vertical.
                switch (j)
                {
                    case 0:
                        img.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, Radius, 0);
                        break;
                    case 1:
                        img.GetComponent<RectTransform>().anchoredPosition = new Vector3(Radius * Mathf.Sqrt(3) / 2, Radius / 2, 0);
                        break;
                    case 2:
                        img.GetComponent<RectTransform>().anchoredPosition = new Vector3(Radius * Mathf.Sqrt(3) / 2, -Radius / 2, 0);
                        break;
                    case 3:
                        img.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -Radius, 0);
                        break;
                    case 4:
                        img.GetComponent<RectTransform>().anchoredPosition = new Vector3(-Radius / 2 * Mathf.Sqrt(3), -Radius / 2, 0);
                        break;
                    case 5:
                        img.GetComponent<RectTransform>().anchoredPosition = new Vector3(-Radius / 2 * Mathf.Sqrt(3), Radius / 2, 0);
                        break;
                    default:
                        break;
                }
                Debug.Log(img.GetComponent<RectTransform>().anchoredPosition.magnitude);
            }

        }



        float angle = 0;
        int rotateAngle = 0;

        if (isRange == true)
        {
            //大致旋转角度
            angle = 1800 + rangeNum * 60;
        }
        else
        {
            rotateAngle = UnityEngine.Random.Range(0, 360);
            angle = 1800 + rotateAngle;
        }
        //每次旋转的大致角度
        transTurntableTrans.DOLocalRotate(new Vector3(0, 0, angle), time, RotateMode.FastBeyond360).OnComplete(callback);
        // With isRange the angle is 1800 + 60·rangeNum, so slot 2 gives 1920°. Otherwise a random
        // 0–359° is drawn and returned divided by 60, so 250 gives 4.
        if (isRange==true)
        {
            return rangeNum;
        }
        return rotateAngle /60;
    }

}
