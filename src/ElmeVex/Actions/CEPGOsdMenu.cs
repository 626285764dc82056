/*
 * Defines the guide action. It starts bound to the E key and the "EPG" remote command, and is
 * saved under the name "EPG". When executed, it opens the guide on the on-screen display and
 * always returns true.
 */
using System.Text;
using BaseEngineCP;
using DaldeRix.Common;

namespace ElmeVex.Actions
  {
  internal class CEPGOsdMenu : CAction
    {
    public CEPGOsdMenu() : base()
      {
      m_Key = System.Windows.Forms.Keys.E;
      m_RcKey = "EPG";
      m_ActionType = PritaRio.Actions.EActionType.Service;
      }

    public override string GetSaveName()
      {
      return "EPG";
      }

    public override string GetCaption()
      {
      return CPC.Loc.g.GetString( "Guide");
      }
    public override object Execute( string cmd)
      {
      UIApi.m_pOsdManager.Actions_Epg( this, true);
      return true;
      }
    }
  }
