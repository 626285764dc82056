/*
 * Combo boxes for the deinterlace mode of MPEG-2 video and, through the subclass, h.264 video.
 * Both offer Disabled and YADIF, map captions to modes with the static GetCaption overload, and in
 * OnOK store the matching mode into their own EnginesSettings field only when it differs.
 * DeinterlaceOfH264 reuses the mode list, popup filling and caption mapping, and overrides only
 * the stored field, value name, label and tooltip.
 */
using CPC.Engines.Settings;
using CPC.Loc;
using System.Collections.Generic;

namespace UIC.UIElementModels.ComboBox
{
    class DeinterlaceOfMpeg2 : BaseModel
    {
        /// <summary>
        /// Protected so that the h.264 subclass offers the same two modes.
        /// </summary>
        protected EnginesSettings.EDeinterlaceMode[] _Modes = new EnginesSettings.EDeinterlaceMode[] {
            EnginesSettings.EDeinterlaceMode.Disabled,
            EnginesSettings.EDeinterlaceMode.YADIF
        };

        #region Constructor
        public DeinterlaceOfMpeg2(UIC.DialogPanels.BaseDlgPanel context)
            : base(context)
        {
            CreateView(context);
        }
        #endregion

        #region Private methods
        public override UIC.DialogPanels.EApplyDialogResult OnOK()
        {
            string cur = GetValueFromUI();
            // The first mode whose caption equals the view text decides the result. The mode
            // already stored gives NoChanged through the break, a different one is saved with
            // ChangedNeedRefreshChannel, and no match at all also gives NoChanged.
            foreach (var mode in _Modes)
            {
                if (cur == GetCaption(mode))
                {
                    if (EnginesSettings.DeinterlaceOfMpeg2 == mode)
                    {
                        break;
                    }
                    else
                    {
                        EnginesSettings.DeinterlaceOfMpeg2 = mode;
                        return UIC.DialogPanels.EApplyDialogResult.ChangedNeedRefreshChannel;
                    }
                }
            }
            return UIC.DialogPanels.EApplyDialogResult.NoChanged;
        }

        protected override string GetValue()
        {
            // A stored mode outside _Modes, such as BWDIF, still gets a caption here, though the
            // popup does not list it.
            return GetCaption(EnginesSettings.DeinterlaceOfMpeg2);
        }

        protected override string GetValueName()
        {
            return "Options_DeinterlaceOfMpeg2";
        }

        protected override string GetCaption()
        {
            return g.GetString("Deinterlace") + " (MPEG-2)";
        }

        protected override string GetToolTip()
        {
            return g.GetString("Only for FFmpeg mode");
        }

        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            foreach (var mode in _Modes)
            {
                string caption = GetCaption(mode);
                if (caption == currentValue)
                {
                    current = list.Count;
                }
                list.Add(caption);
            }
        }

        /// <summary>
        /// Static overload next to the instance GetCaption that returns the label. BWDIF, W3FDIF
        /// and YADIF have fixed names, Disabled is localized, and any other value shows its enum
        /// name.
        /// </summary>
        protected static string GetCaption(EnginesSettings.EDeinterlaceMode mode)
        {
            switch (mode)
            {
                case EnginesSettings.EDeinterlaceMode.Disabled:
                    return g.GetString("TSMode_Disabled");
                case EnginesSettings.EDeinterlaceMode.BWDIF:
                    return "BWDIF";
                case EnginesSettings.EDeinterlaceMode.W3FDIF:
                    return "W3FDIF";
                case EnginesSettings.EDeinterlaceMode.YADIF:
                    return "YADIF";
            }
            return mode.ToString();
        }
        #endregion
    }

    /// <summary>
    /// Same mode list and caption mapping as the base, but reads and writes
    /// EnginesSettings.bDeinterlaceOfH264.
    /// </summary>
    class DeinterlaceOfH264 : DeinterlaceOfMpeg2
    {
        public DeinterlaceOfH264(UIC.DialogPanels.BaseDlgPanel context)
            : base(context)
        {
        }
        #region Private methods
        /// <summary>
        /// Same matching as the base OnOK; only the settings field differs.
        /// </summary>
        public override UIC.DialogPanels.EApplyDialogResult OnOK()
        {
            string cur = GetValueFromUI();
            foreach (var mode in _Modes)
            {
                if (cur == GetCaption(mode))
                {
                    if (EnginesSettings.bDeinterlaceOfH264 == mode)
                    {
                        break;
                    }
                    else
                    {
                        EnginesSettings.bDeinterlaceOfH264 = mode;
                        return UIC.DialogPanels.EApplyDialogResult.ChangedNeedRefreshChannel;
                    }
                }
            }
            return UIC.DialogPanels.EApplyDialogResult.NoChanged;
        }

        protected override string GetValue()
        {
            return GetCaption(EnginesSettings.bDeinterlaceOfH264);
        }

        protected override string GetValueName()
        {
            return "Options_DeinterlaceOfH264";
        }

        protected override string GetCaption()
        {
            return g.GetString("Deinterlace") + " (h.264)";
        }

        protected override string GetToolTip()
        {
            return g.GetString("Deinterlace_CanBeSlow");
        }
        #endregion
    }
}
