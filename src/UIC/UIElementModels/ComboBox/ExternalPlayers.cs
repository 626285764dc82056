/*
 * Shows a combo box for choosing the external player app. The platform gives a package-to-caption
 * map and the current package. OnChanged turns the picked caption back into a package ID, and OnOK
 * stores that package in the engine settings when the shown caption differs from the original one.
 */
using System.Collections.Generic;

using static CPC.PlatformDepended;
using CPC.Engines.Settings;
using static CPC.Loc;
using CPC.Engines;
using UIC.PopupDialogs;
using UIC.DialogPanels;

namespace UIC.UIElementModels.ComboBox
{
    class ExternalPlayers : BaseModel
    {
        Dictionary<string, string> _PkgToCaption = new Dictionary<string, string>();
        string _ValueID;
        /// <summary>
        /// Keeps the package that was current when the dialog opened, so that GetValue and OnOK can
        /// compare against it after _ValueID changes.
        /// </summary>
        string _OriginalID;

        public ExternalPlayers(BaseDlgPanel context)
            : base(context)
        {
            _PkgToCaption = PlatformDeviceInfo.GetExtPlayersListPkgToCaption(out _ValueID);
            _OriginalID = _ValueID;

            CreateView(context);
            SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
        }

        public override EApplyDialogResult OnOK()
        {
            // Compares captions rather than package IDs. If the user returns to the original
            // caption, nothing is saved.
            if (GetValue() == GetValueFromUI())
                return EApplyDialogResult.NoChanged;

            EnginesSettings.ExternalPlayerPackageName = _ValueID;
            return EApplyDialogResult.ChangedNeedRefreshChannel;
        }

        public override void OnChanged(string cur)
        {
            // Finds the first package whose caption equals the picked text. If none matches,
            // _ValueID keeps its previous package.
            foreach (var v in _PkgToCaption.Keys)
            {
                if (_PkgToCaption[v] == cur)
                {
                    _ValueID = v;
                    break;
                }
            }
        }

        protected override string GetValue()
        {
            if (_PkgToCaption.ContainsKey(_OriginalID))
                return _PkgToCaption[_OriginalID];
            else
                return "";
        }

        protected override string GetValueName()
        {
            return "Options_EP";
        }

        protected override string GetCaption()
        {
            return g.GetString(@"External player");
        }

        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            try
            {
                foreach (var v in _PkgToCaption.Keys)
                {
                    // current is set before Add, so it indexes the entry about to be added for the
                    // selected package. Exceptions while building the list are swallowed, which
                    // can leave the list partly filled.
                    if (v == _ValueID)
                    {
                        current = list.Count;
                    }

                    list.Add(_PkgToCaption[v]);
                }
            }
            catch {
            }

        }
    }
}
