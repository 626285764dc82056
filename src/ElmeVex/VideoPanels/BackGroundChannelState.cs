/*
 * Pairs a background-record UI page with a graph ID. Each of its three update calls forwards
 * straight to the matching method of the IBackgroundRecordUiPage interface, which it also
 * declares.
 */
namespace ElmeVex.VideoPanels
{
  public class BackGroundChannelState
  {
    public IBackgroundRecordUiPage _UiPage;
    /// <summary>
    /// Stored from the constructor and kept public.
    /// </summary>
    public BaseEngine.GraphID m_Graph;

    public BackGroundChannelState(IBackgroundRecordUiPage UiPage, BaseEngine.GraphID gr)
    { _UiPage = UiPage; m_Graph = gr; }

    public void UpdateMainCaption(string s)
    {
      _UiPage.IBackgroundRecordUiPage_UpdateMainCaption(s);
    }

    public void UpdateRecordStatus(bool is_recording)
    {
      _UiPage.IBackgroundRecordUiPage_UpdateRecordStatus(is_recording);
    }


    /// <summary>
    /// Does nothing but ask the page to refresh its panel status.
    /// </summary>
    public void Timer_PerSecond()
    {
      _UiPage.IBackgroundRecordUiPage_UpdatePanelStatus();
    }

    #region Interface IBackgroundRecordUiPage

    /// <summary>
    /// Pages implement this so the state object can push caption, recording and status updates to
    /// them.
    /// </summary>
    public interface IBackgroundRecordUiPage
    {
      void IBackgroundRecordUiPage_UpdateMainCaption(string s);

      void IBackgroundRecordUiPage_UpdateRecordStatus(bool is_recording);

      void IBackgroundRecordUiPage_UpdatePanelStatus();
    }

    #endregion
  }
}
