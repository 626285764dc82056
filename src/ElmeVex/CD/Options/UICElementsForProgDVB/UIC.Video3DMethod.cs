/*
 * Combo box choosing the AV setting m_3DViewingMethod among the methods in _List, each shown by
 * its localized caption. OnOK maps the chosen caption back to a method and reports Engine on a
 * change. OpenPopupMenuHelper marks the stored method.
 */
using System.Collections.Generic;
using System.Text;
using BaseEngine;
using UIC.LeftMenuPages;
using UIC.UIElemetModels;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
    internal class Video3DMethod : ComboBox.BaseModel
    {
        /// <summary>
        /// The popup offers only these four methods, in this order. GetModeCaption also has a
        /// caption for anaglyph, which is not in this array.
        /// </summary>
        private E3DViewingMethod[] _List = { E3DViewingMethod.source, 
            E3DViewingMethod.leftImageOnly, E3DViewingMethod.interlace, E3DViewingMethod.NuVision3DIflace };

        public Video3DMethod( LeftMenuPageModelContext context )
            : base( context ) 
        {
            CreateView( context, null );
            SetMinWidthID( ESetMinWidthIDParam.smallWithCaption );
        }

        protected override string GetValue()
        {
            return GetModeCaption( CPC.Engines.EnginesSettings.AV.m_3DViewingMethod );
        }

        protected override string GetValueName()
        {
            return "Sch_Mode";
        }

        protected override string GetCaption()
        {
            return Loc.GetString( "Viewing method" );
        }

        public override EApplyDialogResult OnOK()
        {
            var s = GetValueFromUI();
            // The first matching caption wins. The same method returns Nothing, a different one is
            // stored and returns Engine, and text that matches no listed caption returns Nothing.
            foreach( var m in _List )
            {
                if( s == GetModeCaption( m ) )
                {
                    if( CPC.Engines.EnginesSettings.AV.m_3DViewingMethod == m )
                        return EApplyDialogResult.Nothing;
                    CPC.Engines.EnginesSettings.AV.m_3DViewingMethod = m;
                    return EApplyDialogResult.Engine;
                }
            }

            return EApplyDialogResult.Nothing;
        }

        public override void OpenPopupMenuHelper( string currentValue, List<string> list, ref int current )
        {
            foreach( var m in _List )
            {
                // The index comes from the stored method, not from currentValue: with an empty
                // list and interlace stored, current becomes 2. If the stored method is not in
                // _List, such as anaglyph, current keeps its incoming value.
                if( m == CPC.Engines.EnginesSettings.AV.m_3DViewingMethod )
                    current = list.Count;
                list.Add( GetModeCaption( m ) );
            }
        }

        public static string GetModeCaption( E3DViewingMethod m )
        {
            switch( m )
            {
                case E3DViewingMethod.source:
                    return Loc.GetString( "Source" );
                case E3DViewingMethod.leftImageOnly:
                    return Loc.GetString( "Left Image only" );
                case E3DViewingMethod.anaglyph:
                    return Loc.GetString( "Anaglyph" );
                case E3DViewingMethod.interlace:
                    return Loc.GetString( "Interlace" );
                case E3DViewingMethod.NuVision3DIflace:
                    return Loc.GetString( "NVIDIA 3D Vision" );
            }

            return "";
        }
    }
}
