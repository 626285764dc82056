using System;

namespace BaseEngine
{
    /// <summary>
    /// What a video renderer supports (flags).
    /// </summary>
    [Flags]
    public enum EVideoRenderCaps { None = 0, VRC_Supported = 1, VRC_SupperZoom = 2, MadAvailable = 4, LightControl = 8, ImageForEachEye = 16 }
}
