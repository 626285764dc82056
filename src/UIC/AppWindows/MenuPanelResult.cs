/*
 * Holds the value a menu page returns, tagged by kind, in one object slot. Each constructor fixes
 * the stored type. The As getters cast that slot, so reading it as the wrong type throws
 * InvalidCastException. AsInt and AsTimeSpan also throw on a null slot.
 */
using System;


namespace UIC.AppWindows
{
  public class MenuPanelResult
  {
    public enum EType
    {
      Codepage,
      ServerSource,
      TimeZone,
      Bitrate,
      LnbType,
      Satellite
    }

    public object Tag;
    public EType  Type;
    private Object ValueO;
    public object PrevStateBundle;

    public string AsString
    {
      get { return (string)ValueO; }
      set { ValueO = value; }
    }
    public int AsInt
    {
      get { return (int)ValueO; }
      set { ValueO = value; }
    }
    public TimeSpan AsTimeSpan
    {
      get { return (TimeSpan)ValueO; }
      set { ValueO = value; }
    }

    public MenuPanelResult(EType t, int v) { Type = t; ValueO = v; }
    public MenuPanelResult(EType t, TimeSpan v) { Type = t; ValueO = v; }
    public MenuPanelResult(EType t, string v) { Type = t; ValueO = v; }
  }
}
