using PritaRio.Actions;

namespace ElmeVex.Actions
{
    /// <summary>
    /// The guide window (the OSD guide is CEPGOsdMenu).
    /// </summary>
    class CEPGGuiMenu : CAction
    {
        public CEPGGuiMenu() { m_ActionType = EActionType.Service; }
        public override string GetSaveName() { return "EPG_Gui"; }
        public override string GetCaption() { return CPC.Loc.g.GetString("Action_Guide"); }
        public override object Execute(string cmd)
        {
            UIApi.m_pOsdManager.Actions_Epg(this, false);
            return true;
        }
    }

    class CShowSchedulerDialog : CAction
    {
        public CShowSchedulerDialog() { m_ActionType = EActionType.Service; }
        public override string GetSaveName() { return "Scheduler"; }
        public override string GetCaption() { return CPC.Loc.g.GetString("Scheduler"); }
        public override object Execute(string cmd)
        {
            UIApi.m_pOsdManager.Actions_Scheduler(this);
            return true;
        }
    }

    /// <summary>
    /// The channel list of the main window (the OSD list is CChannelListOsdMenu, which keeps the
    /// remote code).
    /// </summary>
    class CChannelListGuiMenu : CUicAction
    {
        public CChannelListGuiMenu() : base(new UIC.Actions.Items.ChannelList(), EActionType.ChangeChannel) { m_RcKey = ""; }
        public override string GetSaveName() { return "ChannelListGui"; }
        /// <summary> shows or hides the main window's channel-list panel </summary>
        public override object Execute(string cmd)
        {
            UIApi._m.ActionList_ShowGuiChannelList();
            return true;
        }
    }
}
