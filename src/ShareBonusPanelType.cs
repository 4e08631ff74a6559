/// <summary>
/// The share-bonus panels, one ShareBonusSystemPanel each.
/// </summary>
public enum ShareBonusPanelType
{
    Main,
    Car,
    Reward,
    Merge,
    GameTxt
}
