/*
 * Contract for a video panel that reports its graph ID and OSD suitability, attaches or removes
 * mouse events, and has a hook before destruction.
 */
using BaseEngine;

namespace ElmeVex.VideoPanels
{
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

}
