/*
 * Contract for the right channel description panel, which ChRightDescriptionPanelManager creates,
 * updates, focuses and hides.
 */
namespace UIC.UIManager;

public abstract class ChRightDescriptionPanelBase
{
    abstract public bool IsVisible();
    abstract public void Hide();
    abstract public void Update(BaseTypes.Channel ch, EPG.Data.EpgChannel epgChannel, ChList.Node chnode);
    abstract public void RequestFocus();
}
