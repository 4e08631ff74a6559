/*
 * Marks the sell area while a parked-car collider is over it. The 2D triggers check for the
 * "UICarParking" tag, tell that car it has entered or left, and fade the sell image's alpha up to
 * 1 or back to the alpha cached in Start. The A and S keys trigger the same fades by hand.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIAreaSell: MonoBehaviour
{
    public float alphaImgSellOri;
    public float secImgSellChangeMax;
    public Image imgSell;



    private void Start()
    {
        // The resting alpha must be cached before any trigger fires, because both fades compare
        // against it.
        alphaImgSellOri = imgSell.color.a;
    }
    
    private void OnTriggerEnter2D(Collider2D collision)
    {
        switch (collision.tag)
        {
            case "UICarParking":
                HighLight();
                collision.GetComponent<UICarParking>().EnterAreaSell();
                break;
            default: break;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        switch (collision.tag)
        {
            case "UICarParking":
                LowLight();
                collision.GetComponent<UICarParking>().ExitSellArea();
                break;
            default: break;
        }
    }

    public void HighLight()
    {
        Color colorImgSellOri = imgSell.color;
        float alpha = alphaImgSellOri;
        // A fade up starts only while the image is at its resting alpha, so a repeated enter does
        // not restart it.
        if (colorImgSellOri.a != alpha) return;
        // The tween drives a local alpha copy, and each update rebuilds the color from the RGB
        // captured at the start.
        DOTween.To(() => alpha, x => alpha = x, 1, secImgSellChangeMax)
            .OnUpdate(() => { imgSell.color = new Color(colorImgSellOri.r, colorImgSellOri.g, colorImgSellOri.b, alpha); });
    }

    public void LowLight()
    {
        Color colorImgSellOri = imgSell.color;
        float alpha = colorImgSellOri.a;
        // Fades out from any lit alpha, so a half-finished highlight is lowered too.
        if (alpha == alphaImgSellOri) return;
        DOTween.To(() => alpha, x => alpha = x, alphaImgSellOri, secImgSellChangeMax)
            .OnUpdate(() => { imgSell.color = new Color(colorImgSellOri.r, colorImgSellOri.g, colorImgSellOri.b, alpha); });
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.A)) HighLight();
        if (Input.GetKeyDown(KeyCode.S)) LowLight();
    }
}
