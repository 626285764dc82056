/*
 * Combo box choosing CMyOptions._m.m_NitMode among four ENitMode values, each shown by its
 * localized caption. OnOK maps the chosen caption back to a mode, and OpenPopupMenuHelper lists
 * the captions in _List order.
 */
using System.Collections.Generic;
using System.Text;
using PritaRio.Scanner;
using UIC.LeftMenuPages;
using UIC.UIElemetModels;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
    internal class UsingNIT : ComboBox.BaseModel
    {
        /// <summary>
        /// This order, not the enum or switch order, sets the popup order and indices;
        /// useWhileScan, for example, is entry 2.
        /// </summary>
        private ENitMode[] _List = { ENitMode.notUse, ENitMode.addToList, ENitMode.useWhileScan, ENitMode.useOnlyWhileSpecial };
        
        public UsingNIT( LeftMenuPageModelContext context )
            : base( context )
        {
            CreateView( context , null);
            SetMinWidthID( ESetMinWidthIDParam.mediumWithCaption );
        }

        protected override string GetValue()
        {
            return GetModeCaption( CMyOptions._m.m_NitMode );
        }

        protected override string GetValueName()
        {
            return "Scan_NIT";
        }

        protected override string GetCaption()
        {
            return Loc.GetString( "Using NIT" );
        }

        public override EApplyDialogResult OnOK()
        {
            var s = GetValueFromUI();
            // The first mode whose caption equals the selected text wins. The same mode returns
            // Nothing, a new one is stored and returns Audio, and text that matches nothing
            // returns Nothing.
            foreach( var m in _List )
            {
                if( s == GetModeCaption( m ) )
                {
                    if( CMyOptions._m.m_NitMode == m )
                        return EApplyDialogResult.Nothing;
                    CMyOptions._m.m_NitMode = m;
                    return EApplyDialogResult.Audio;
                }
            }

            return EApplyDialogResult.Nothing;
        }

        public override void OpenPopupMenuHelper( string currentValue, List<string> list, ref int current )
        {
            foreach( var m in _List )
            {
                // The highlighted entry is found by comparing each caption with currentValue, not
                // with the stored mode. current becomes the index the entry will take and stays
                // unchanged if nothing matches.
                if( GetModeCaption( m ) == currentValue )
                    current = list.Count;
                list.Add( GetModeCaption( m ) );
            }
        }

        /// <summary>
        /// Modes outside the four cases yield an empty string.
        /// </summary>
        public static string GetModeCaption( ENitMode m )
        {
            switch( m )
            {
                case ENitMode.notUse:
                    return Loc.GetString( "Options_Scanner_NIT_NotUse" );
                case ENitMode.addToList:
                    return Loc.GetString( "Options_Scanner_NIT_AddToList" );
                case ENitMode.useOnlyWhileSpecial:
                    return Loc.GetString( "Options_Scanner_NIT_UseOnlyNITInSpecial" );
                case ENitMode.useWhileScan:
                    return Loc.GetString( "Options_Scanner_NIT_UseOnlyNIT" );
            }
            return "";
        }
    }
}
