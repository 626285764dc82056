/*
 * Defines six OSD form factories on OSDFormFactory. Each one pairs a display name from OsdStrings
 * with one ElmeVex form type. GetName supplies the name, and CreateForm stores a new instance of
 * that form in the inherited m_Form field.
 */
using dotVLC.OSD;

namespace OsdPlugins
{
	internal class ChannelNumberOsdPlugin : OSDFormFactory
	{
		public override string GetName ()
		{
			// The OsdStrings result is cast to string, so a result of any other type throws
			// InvalidCastException here.
			return (string)OsdStrings.ChannelNumberFormName ();
		}
		public override bool CreateForm ()
		{
			// Each call replaces m_Form with a fresh instance. Every factory here returns true.
			m_Form = new ElmeVex.OSDChannelNumberForm ();
			return true;
		}
	}
	
	internal class ChannelCaptionOsdPlugin : OSDFormFactory
	{
		public override string GetName ()
		{
			return (string)OsdStrings.ChannelCaptionFormName ();
		}
		public override bool CreateForm ()
		{
			m_Form = new ElmeVex.OSDChannelCaptionForm ();
			return true;
		}
	}

	internal class ChannelListOsdPlugin : OSDFormFactory
	{
		public override string GetName ()
		{
			return (string)OsdStrings.ChannelListFormName ();
		}
		public override bool CreateForm ()
		{
			m_Form = new ElmeVex.OSDChannelListForm ();
			return true;
		}
	}

	internal class TeletextOsdPlugin : OSDFormFactory
	{
		public override string GetName ()
		{
			return (string)OsdStrings.TeletextFormName ();
		}
		public override bool CreateForm ()
		{
			m_Form = new ElmeVex.OSDTeletextForm ();
			return true;
		}
	}
	
	internal class SubtitleOsdPlugin : OSDFormFactory
	{
		public override string GetName ()
		{
			return (string)OsdStrings.SubtitleFormName ();
		}
		public override bool CreateForm ()
		{
			m_Form = new ElmeVex.OSDSubtitleForm ();
			return true;
		}
	}

	internal class VolumeOsdPlugin : OSDFormFactory
	{
		public override string GetName ()
		{
			return (string)OsdStrings.VolumeFormName ();
		}
		public override bool CreateForm ()
		{
			// As in the other factories, a new volume form is built on every call and no earlier
			// one is reused.
			m_Form = new ElmeVex.OSDVolumeForm ();
			return true;
		}
	}

}
