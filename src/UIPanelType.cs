/// <summary>
/// Every panel UIManager can open. NONE_PAGE has no view; it stands for "no page".
/// </summary>
public enum UIPanelType
{
    NONE_PAGE,
    START_PAGE,
    OPENHB_PAGE,
    GETMONEY_PAGE,
    UNLOCKCAR_PAGE,
    CARUPGRADE_PAGE,
    SETTING_PAGE,
    CASH_PAGE,
    TASK_PAGE,
    TURNTABLE_PAGE,
    GETAWARD_PAGE,
    HBRAIN_PAGE,
    STORE_PAGE,
    CHOOSE_PAGE,
    GAME_PAGE,
    GUIDE_PAGE,
    LOSE_PAGE,
    WINGETGOLD_PAGE,
    DOUBLEREWARD_PAGE,
    OFFLINE_PAGE,
    SIGN_PAGE,
    QUIT_PAGE,
    GET_8CARPAGE
}
