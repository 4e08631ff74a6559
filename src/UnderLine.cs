/*
 * Draws an underline under a link text once, on Awake. It either fills a text object with
 * underscores or stretches an image to the link's width.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UnderLine : MonoBehaviour {
  public GameObject URL;
  public GameObject URL_UderLine;
  public GameObject Line_Image;
  public int Type; // 0为原android版本(预览没问题)，1为原h5版本

  void Awake() {
    SetURLUnderLine(Type);
  }

  /// <summary>
  /// 设定链接文本的下划线
  /// </summary>
  /// <param name="type">类型，0:下划线为一整条显示，1:每个下划线单独显示</param>
  private void SetURLUnderLine(int type) {
    Debug.Log("设定隐私协议文本的下划线,方式：" + type);
    switch (type) {
      case 0: {
          // Type 0 sets the underscore count to the link width divided by one underscore's width,
          // rounded. For example, 300 over 12 gives 25; the loop starts at 1 because one
          // underscore is already set.
          float URLWidth = URL.GetComponent<Text>().preferredWidth;
          Text line = URL_UderLine.GetComponent<Text>();
          line.text = "_";
          float lineWidth = line.preferredWidth;
          int URLSize = (int)Mathf.Round(URLWidth / lineWidth);
          for (int i = 1; i < URLSize; i++) {
            line.text += "_";
          }
        }
        break;
      // Type 1 keeps the line image's height and sets its width to the new link text's preferred
      // width. Any other type does nothing.
      case 1:
        URL.GetComponent<Text>().text = "www.privacy-policy.example";
        float width = URL.GetComponent<Text>().preferredWidth;
        Vector2 size = Line_Image.GetComponent<RectTransform>().sizeDelta;
        Line_Image.GetComponent<RectTransform>().sizeDelta = new Vector2(width, size.y);
        break;
    }
  }
}
