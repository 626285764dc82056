/*
 * Combobox for selecting the LibVLC audio output device. The constructor loads a map from device
 * id to display name and keeps the stored id twice: once as the original value and once as the
 * value being edited. UI changes map the chosen name back to an id, and OnOK saves the LibVLC
 * settings only when that id differs from the original.
 */
using CPC.Engines.Settings;
using CPC.Loc;
using System.Collections.Generic;
using UIC.DialogPanels;
using UIC.PlatformDepended;

namespace UIC.UIElementModels.ComboBox
{
  internal class LibVlcAudioDevice : UIC.UIElementModels.BaseModel
  {
    private string _ValueID;
    private string _OrigenalID;
    /// <summary>
    /// Keys are device ids and values are display names; the map is empty when the LibVLC API is
    /// not available.
    /// </summary>
    private Dictionary<string, string> _Devices = new Dictionary<string, string>();

    public LibVlcAudioDevice(BaseDlgPanel context) : base(context)
    {
      this._Devices = API.LibVlc != null ? API.LibVlc.LibVlc_GetAudioDevices() : new Dictionary<string, string>();
      this._OrigenalID = this._ValueID = EnginesSettings.LibVlc.AudioDevice;
      this.CreateView((DialogPanels.BaseDlgPanel) context);
      // With no devices the control is hidden, which leaves the stored device id as it is.
      if (this._Devices.Count == 0)
        this.SetVisible(false);
      this.SetMinWidthID(BaseModel.ESetMinWidthIDParam.TextBoxWidth);
    }

    public override EApplyDialogResult OnOK()
    {
      if (this._OrigenalID == this._ValueID)
        return EApplyDialogResult.NoChanged;
      EnginesSettings.LibVlc.AudioDevice = this._ValueID;
      EnginesSettings.LibVlc.Save();
      return EApplyDialogResult.ChangedNeedRefreshChannel;
    }

    /// <summary>
    /// Reverse lookup by display name; if two devices share a name, the first key met in
    /// enumeration wins, and an unknown name leaves _ValueID unchanged.
    /// </summary>
    public override void OnChanged(string cur)
    {
      foreach (string key in this._Devices.Keys)
      {
        if (this._Devices[key] == cur)
        {
          this._ValueID = key;
          break;
        }
      }
    }

    protected override string GetValue()
    {
      // A stored id that is no longer among the listed devices shows as an empty string.
      if (this._Devices.ContainsKey(this._ValueID))
        return this._Devices[this._ValueID];
      return "";
    }

    protected override string GetValueName()
    {
      return "vlcAD";
    }

    protected override string GetCaption()
    {
      return g.GetString("Audio output");
    }

    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {
      try
      {
        foreach (string key in this._Devices.Keys)
        {
          // The highlight follows the edited id, not currentValue.
          if (key == this._ValueID)
            current = list.Count;
          list.Add(this._Devices[key]);
        }
      }
      catch
      {
      }
    }
  }
}
