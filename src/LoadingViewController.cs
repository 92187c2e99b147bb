/// <summary>
/// Shows the loading screen object from GameRefs as soon as it is constructed and hides it on
/// Close; UpdateLoadingFillBar sets the bar's fill and writes the amount as a truncated whole
/// percent, e.g. 0.837 shows 83%.
/// </summary>
public class LoadingViewController
{
    #region Fields
    private LoadingRefs refs;
    #endregion

    #region APIs
    public LoadingViewController()
    {
        refs = Singleton<GameRefs>.Instance.loadingRefs;
        SetState(true);
    }

    public void Close()
    {
        SetState(false);
    }

    public void UpdateLoadingFillBar(float amount)
    {
        refs.loadingFillBar.fillAmount = amount;
        refs.progressText.text =((int) (amount*100)).ToString() +"%" ;
    }
    #endregion

    #region ViewController_Logic

    private void SetState(bool state)
    {
        refs.gameObject.SetActive(state);
    }
    #endregion

}
