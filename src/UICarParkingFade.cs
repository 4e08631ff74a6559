/*
 * Holds a car image whose sprite follows a level, with levels below 1 using the first sprite, and
 * toggles its own visibility.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class UICarParkingFade : MonoBehaviour {
    public Image img;
    public List<Sprite> spriteCars;

    public void Set(int lv) {
        img.sprite = spriteCars[Mathf.Max(lv - 1, 0)];
    }
    public void Show() {
        gameObject.SetActive(true);
    }
    public void Hide() {
        gameObject.SetActive(false);
    }
}
