/// <summary>
/// Opens the UI when the game starts: the lobby first.
/// </summary>
public class UIRoot
{
    private static UIRoot mInstance;
    public static UIRoot Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new UIRoot();
            }
            return mInstance;
        }
    }

    public void OnInit()
    {
        UIManager.Instance.PushPanel(UIPanelType.START_PAGE);
    }
}
