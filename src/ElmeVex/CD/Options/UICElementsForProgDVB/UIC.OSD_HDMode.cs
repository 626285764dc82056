/*
 * Combo box choosing the OSD HD skin mode among three COSDManager modes, matched by their
 * localized captions. The constructor copies the manager's current mode into
 * OSDSettings.g_OptionsHelperHdSkinMode before CreateView, so OnOK compares against that copy.
 * OnOK writes only to OSDSettings and raises g_OptionsHelperChanged; this class never sets the
 * manager's mode itself.
 */
using System.Collections.Generic;
using CommonWin32.ProgDvbExtAPI;
using UIC.LeftMenuPages;
using UIC.UIElemetModels;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
    internal class OSD_HDMode : ComboBox.BaseModel
    {
        /// <summary>
        /// This order fixes the order of the popup entries and the indices that OpenPopupMenuHelper
        /// reports.
        /// </summary>
        private COSDManager.EUseHDSkinMode[] _Modes = { COSDManager.EUseHDSkinMode.OnlySD, 
            COSDManager.EUseHDSkinMode.HdIfGoodSize, COSDManager.EUseHDSkinMode.OnlyHD };

        public OSD_HDMode( LeftMenuPageModelContext context )
            : base( context )
        {
            OSDSettings.g_OptionsHelperHdSkinMode = (int)COSDManager.manager.GetHdOsdMode();
            CreateView( context, null );
            SetMinWidthID( ESetMinWidthIDParam.smallWithCaption );
        }

        protected override string GetValue()
        {
            return GetModeCaption( COSDManager.manager.GetHdOsdMode() );
        }

        protected override string GetValueName()
        {
            return "MM_Mode";
        }

        protected override string GetCaption()
        {
            return CPC.Loc.GetString( "SchedulerMode" );
        }

        public override EApplyDialogResult OnOK()
        {
            var s = GetValueFromUI();
            // A caption that matches a mode returns Engine even when the stored mode was already
            // equal. Only a caption that matches no mode returns Nothing.
            foreach( var m in _Modes )
            {
                if( s == GetModeCaption( m ) )
                {
                    if( OSDSettings.g_OptionsHelperHdSkinMode != (int)m )
                    {
                        OSDSettings.g_OptionsHelperHdSkinMode = (int)m;
                        OSDSettings.g_OptionsHelperChanged = true;
                    }
                    return EApplyDialogResult.Engine;
                }
            }

            return EApplyDialogResult.Nothing;
        }

        public override void OpenPopupMenuHelper( string currentValue, List<string> list, ref int current )
        {
            foreach( var m in _Modes )
            {
                var s = GetModeCaption( m );
                // current receives the index the entry is about to take: with an empty list and
                // the second mode shown, current becomes 1. If no caption matches, current keeps
                // its incoming value.
                if( s == currentValue )
                    current = list.Count;
                list.Add( s );
            }
        }

        private string GetModeCaption( COSDManager.EUseHDSkinMode cmd )
        {
            switch( cmd )
            {
                case COSDManager.EUseHDSkinMode.OnlySD:
                    return Loc.GetString( "Options_OSD_SD_Only" );
                case COSDManager.EUseHDSkinMode.HdIfGoodSize:
                    return Loc.GetString( "Options_OSD_HD_If_Possible" );
                case COSDManager.EUseHDSkinMode.OnlyHD:
                    return Loc.GetString( "Options_OSD_HD_Only" );
            }

            return "";
        }
    }
}
