/*
 * Combo box choosing CMyOptions._m.m_SchedulerMode among three ESchedulerMode values, each shown
 * by its localized caption from GetModeCaption. OnOK maps the selected caption back to a mode by
 * checking captions in _List order. OpenPopupMenuHelper fills the popup in the same order and
 * marks the stored mode.
 */
using System.Collections.Generic;
using ProvidersEngine.Scheduler;
using UIC.LeftMenuPages;
using UIC.UIElemetModels;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
    internal class SchedulerMode : ComboBox.BaseModel
    {
        /// <summary>
        /// Only these modes can be chosen, and their order sets the popup order and indices.
        /// </summary>
        private ESchedulerMode[] _List = { ESchedulerMode.notUse, ESchedulerMode.microsoftScheduler, ESchedulerMode.todayOnTvService };

        public SchedulerMode( LeftMenuPageModelContext context )
            : base( context )
        {
            CreateView( context, null );
            SetMinWidthID( ESetMinWidthIDParam.mediumWithCaption );
        }

        protected override string GetValue()
        {
            return GetModeCaption( CMyOptions._m.m_SchedulerMode );
        }

        protected override string GetValueName()
        {
            return "Sch_Mode";
        }

        protected override string GetCaption()
        {
            return Loc.GetString( "SchedulerMode" );
        }

        public override EApplyDialogResult OnOK()
        {
            var s = GetValueFromUI();
            // The first mode whose caption equals the selection wins. The same mode returns
            // Nothing, a different one is stored and returns Audio, and text that matches no
            // caption also returns Nothing.
            foreach( var m in _List )
            {
                if( s == GetModeCaption( m ) )
                {
                    if( CMyOptions._m.m_SchedulerMode == m )
                        return EApplyDialogResult.Nothing;
                    CMyOptions._m.m_SchedulerMode = m;
                    return EApplyDialogResult.Audio;
                }
            }

            return EApplyDialogResult.Nothing;
        }

        public override void OpenPopupMenuHelper( string currentValue, List<string> list, ref int current )
        {
            foreach( var m in _List )
            {
                // The selected index comes from the stored mode, not from currentValue. If the
                // mode is microsoftScheduler and the list starts empty, current becomes 1.
                if( m == CMyOptions._m.m_SchedulerMode )
                    current = list.Count;
                list.Add( GetModeCaption( m ) );
            }
        }

        /// <summary>
        /// Static and public, so no instance is needed. Any mode outside the three cases yields an
        /// empty string.
        /// </summary>
        public static string GetModeCaption( ESchedulerMode m )
        {
            switch( m )
            {
                case ESchedulerMode.notUse:
                    return Loc.GetString( "Scheduler_Mode_nothing" );
                case ESchedulerMode.microsoftScheduler:
                    return Loc.GetString( "Scheduler_Mode_Microsoft" );
                case ESchedulerMode.todayOnTvService:
                    return Loc.GetString( "Scheduler_Mode_ProgService" );
            }

            return "";
        }
    }
}
