/*
 * Tags a panel GameObject with the type the panel manager keys it by.
 */
using UnityEngine;

public class ShareBonusSystemPanel : MonoBehaviour
{
    public ShareBonusPanelType Type;
}
