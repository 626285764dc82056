/*
 * Checkbox bound to the AV setting m_bKeepOsdRatio, shown through GetValue and saved by OnOK only
 * when the box changed.
 */
using UIC.LeftMenuPages;
using UIC.UIElemetModels;
using UIC.UIElemetModels.CheckBox;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
    internal class OSD_KeepRatio : BaseModel
    {
        public OSD_KeepRatio( LeftMenuPageModelContext context )
            : base( context, null )
        {
        }

        public override EApplyDialogResult OnOK()
        {
            // Equal values return Nothing. A change is stored and Audio is returned.
            if( CPC.Engines.EnginesSettings.AV.m_bKeepOsdRatio == GetValueFromUI() )
                return EApplyDialogResult.Nothing;
            CPC.Engines.EnginesSettings.AV.m_bKeepOsdRatio = GetValueFromUI();

            return EApplyDialogResult.Audio;
        }

        protected override bool GetValue()
        {
            return CPC.Engines.EnginesSettings.AV.m_bKeepOsdRatio;
        }

        protected override string GetValueName()
        {
            return "OSD_Gui";
        }

        protected override string GetCaption()
        {
            return Loc.GetString( "Keep OSD ratio" );
        }
    }
}
