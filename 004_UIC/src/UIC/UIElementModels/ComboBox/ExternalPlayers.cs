/*
 * Combo box model for choosing an external player by package name. The platform returns a
 * package-to-caption map together with the stored package, which is kept both as the working
 * _ValueID and as _OrigenalID. OnChanged maps the picked caption back to a package, and OnOK saves
 * _ValueID to EnginesSettings.ExternalPlayerPackageName when the shown caption differs from the
 * original one.
 */
using CPC.Loc;
using System.Collections.Generic;

namespace UIC.UIElementModels.ComboBox
{
    class ExternalPlayers : BaseModel
    {
        // Current cache value in ID
        private string _ValueID;
        // Origenal sore value in ID
        private string _OrigenalID;

        // List of player ID --> caption
        private Dictionary<string, string> _PkgToCaption = new Dictionary<string, string>();

        #region Constructor
        public ExternalPlayers(UIC.DialogPanels.BaseDlgPanel context)
            : base(context)
        {
            // _ValueID is filled through the out parameter, and _OrigenalID keeps that first
            // value, so GetValue keeps reporting the stored choice after edits.
            _PkgToCaption = CPC.PlatformDepended.PlatformDeviceInfo.GetExtPlayersListPkgToCaption(out _ValueID);
            _OrigenalID = _ValueID;

            CreateView(context);
            SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
        }
        #endregion

        #region Public methods
        public override UIC.DialogPanels.EApplyDialogResult OnOK()
        {
            string cur = GetValueFromUI();

            // GetValue reads _OrigenalID, so a selection switched back to the original caption
            // counts as unchanged.
            if (GetValue() == cur)
            {
                return UIC.DialogPanels.EApplyDialogResult.NoChanged;
            }
            CPC.Engines.Settings.EnginesSettings.ExternalPlayerPackageName = _ValueID;
            return UIC.DialogPanels.EApplyDialogResult.ChangedNeedRefreshChannel;
        }

        public override void OnChanged(string cur)
        {
            // The first package whose caption equals the selection wins; an unknown caption leaves
            // _ValueID as it was.
            foreach (string pkg in _PkgToCaption.Keys)
            {
                if (_PkgToCaption[pkg] == cur)
                {
                    _ValueID = pkg;
                    break;
                }
            }
        }
        #endregion

        #region Private metods
        protected override string GetValue()
        {
            // Returns an empty string when the stored package is not in the current list.
            if (_PkgToCaption.ContainsKey(_OrigenalID))
            {
                return _PkgToCaption[_OrigenalID];
            }
            return "";
        }

        /// <summary>
        /// Value name
        /// </summary>
        protected override string GetValueName()
        {
            return "Options_EP";
        }

        /// <summary>
        /// Caption of widget
        /// </summary>
        protected override string GetCaption()
        {
            return g.GetString("External player");
        }

        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            // Marks the entry for _ValueID instead of matching currentValue. Any exception while
            // filling is caught and ignored, leaving the list partly filled.
            try
            {
                foreach (string pkg in _PkgToCaption.Keys)
                {
                    if (pkg == _ValueID)
                    {
                        current = list.Count;
                    }
                    list.Add(_PkgToCaption[pkg]);
                }
            }
            catch
            {
            }
        }
        #endregion
    }
}
