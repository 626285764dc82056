/*
 * Six OSD menu entries, each pairing a display name looked up by resource key through
 * Settings.GetResString with a CreateForm override that stores a new form in the inherited m_Form
 * field and returns true. Every CreateForm call builds a fresh form instance, replacing whatever
 * m_Form held before.
 */
using System.Windows.Forms;
using System.Timers;

using ElmeVex;
using ProgDvbNet.EPG;
using DiseqD45;

namespace OsdForms
{
  class TeletextOsdEntry : OsdMenuItemBase
  {
    public override string GetName() { return Settings.GetResString("resOSDTeletext"); }
    /// <summary>
    /// None of the six CreateForm overrides can return false, so callers always receive true from
    /// them.
    /// </summary>
    public override bool CreateForm()
    {
      m_Form = new OSDTeletextForm();
      return true;
    }
  }

  class ChannelCaptionOsdEntry : OsdMenuItemBase
  {
    public override string GetName() { return Settings.GetResString("resOSDCaption"); }
    public override bool CreateForm()
    {
      m_Form = new OSDChannelCaptionForm();
      return true;
    }
  }

  class VolumeOsdEntry : OsdMenuItemBase
  {
    public override string GetName() { return Settings.GetResString("resOSDVolume"); }

    public override bool CreateForm()
    {
      m_Form = new OSDVolumeForm();
      return true;
    }
  }

  class SubtitleOsdEntry : OsdMenuItemBase
  {
    public override string GetName() { return Settings.GetResString("resOSDSubtitle"); }

    public override bool CreateForm()
    {
      m_Form = new OSDSubtitleForm();
      return true;
    }
  }

  class ChannelNumberOsdEntry : OsdMenuItemBase
  {
    public override string GetName() { return Settings.GetResString("resOSDNumber"); }

    public override bool CreateForm()
    {
      m_Form = new OSDChannelNumberForm();
      return true;
    }
  }

  class ChannelListOsdEntry : OsdMenuItemBase
  {
    /// <summary>
    /// The name is looked up on each call; nothing is stored in this class.
    /// </summary>
    public override string GetName() { return Settings.GetResString("resOSDList"); }

    public override bool CreateForm()
    {
      m_Form = new OSDChannelListForm();
      return true;
    }
  }
}
