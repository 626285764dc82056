/*
 * Describes a video panel tied to a graph that can attach, detach or pass through mouse input and
 * report OSD fitness.
 */
using BaseEngine;

namespace ElmeVex.VideoPanels;

public interface IBlackPanel
{
    void BeforeDestroy();

    void SetFixedSingle(bool fixedSingle);

    GraphID GetGraphID();

    bool IsGoodForOSD();

    void SetMouseEvents();

    void RemoveMouseEvents();

    void SetTransparentForMouse(bool tm);
}
