/*
 * Describes a VOD film panel that is reset before each request, filled from a received node list,
 * and scrolled by wheel delta.
 */
using System.Collections.Generic;
using VOD;

namespace ElmeVex.VideoPanels;

public interface IVodFilmsPanelBase
{
    void BeforeNewRequest();

    void EnsureVisible();

    void ClearAllFilmPanelss(bool repaint);

    void SetCursor(bool wait);

    void OnClosing();

    void ReceiveList(List<VodNode> list);

    VodNode GetCurrentNodeOrFirst();

    void MyMouseWheel(int delta);
}
