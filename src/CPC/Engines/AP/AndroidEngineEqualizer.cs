/*
 * Adapts an AudioProcessorSettings object to the equalizer interface the engine layer calls. The
 * preset list is loaded once, on first use, and a preset's position in that list becomes its ID.
 * The preset whose name matches the localized "disabled" caption instead gets the reserved ID
 * -100. Selecting a preset, reading band gains, reading the equalizer-none state and switching AGC
 * all read or write the shared settings object. The band frequencies and the gain range are fixed
 * values, not read from the settings.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BaseEngine;


namespace CPC.Engines.AP
{
	class AndroidEngineEqualizer : BaseEngine.IEqualizerImplementation
	{
		AudioProcessorSettings _Settings;
		List<EqualizerPreset> _List = new List<EqualizerPreset>();
		/// <summary>
		/// Position of the preset whose name equals the localized "disabled" caption, or -1 when no
		/// loaded preset has that name; set by LoadListIfNeed.
		/// </summary>
		int _DisabledPreset;

		internal AndroidEngineEqualizer(AudioProcessorSettings s)
		{
			_Settings = s;
		}
		void LoadListIfNeed()
		{
			// Loads only while the list is empty, so a load that yields no presets is retried on
			// the next call.
			if (_List.Count > 0) return;
			string disabledCaption = Loc.g.GetString("Eq_Disabled");
			EqualizerPreset.LoadPresets(_List, disabledCaption,  "", _Settings);
			_DisabledPreset = -1;
			// Takes the first preset with the caption; later duplicates keep ordinary IDs.
			for (short i = 0; i < _List.Count; i++)
				if (_List[i].m_Name == disabledCaption)
				{
					_DisabledPreset = i;
					break;
				}
		}

		public List<CommonEqPreset> GetPressets(out short currentID)
		{
			if (_List.Count == 0) LoadListIfNeed();

			List<CommonEqPreset> list = new List<CommonEqPreset>();

			for (short i = 0; i < _List.Count; i++)
			{
				// The disabled preset gets the reserved -100 and the rest keep their index; with
				// the disabled preset at 0, IDs come out as -100, 1, 2, and so on.
				short ID = (i == _DisabledPreset) ? (short)-100 : i;
				list.Add(new CommonEqPreset(_List[i].m_Name, ID));
			}

			int pos = _Settings.FindPreset(_List);
			// Reading the ID through the built list reports -100 when the disabled preset is
			// active; no match gives 0.
			currentID = (pos >= 0) ? list[pos].ID : (short)0;

			return list;
		}

		public void SetPreset(short id)
		{
			// Reserved ID for the disabled preset; it does nothing when no such preset was found.
			if (id == -100)
			{
				if (_DisabledPreset >= 0)
					_Settings.SetPreset(_List[_DisabledPreset]);
				return;
			}

			// IDs outside the list are ignored silently.
			if (id >= 0 && id < _List.Count)
				_Settings.SetPreset(_List[id]);
		}

		public string  GetCurrentPreset(out short id, string userCaption)
		{
			if (_List.Count == 0) LoadListIfNeed();
			// Unlike GetPressets, this reports the raw list index, so the disabled preset is not
			// mapped to -100 here.
			id = (short)(_Settings.FindPreset(_List));

			if (id  >= 0 && id  < _List.Count)
				return _List[id].m_Name;
			else
				return userCaption;
		}

		public List<int> GetBandsFreq()
		{
			List<int> l = new List<int>();
			int[] table = { 60, 160, 310, 600, 1000, 3000, 6000, 12000, 14000, 16000 };
			l.AddRange(table);
			return l;
		}

		public List<short> GetBandsValues(out short minValue, out short Maxvalue)
		{
			// Fixed range given to callers; band values are cast to short and not clamped to it.
			minValue = -200;
			Maxvalue = 200;
			List<short> l = new List<short>(AudioProcessorSettings.BANDS);
			for (int i = 0; i < AudioProcessorSettings.BANDS; i++)
				l.Add((short)_Settings.GetEqBand(i));
			return l;
		}

		public void SetBand(short index, short value)
		{
			_Settings.SetEqBand(index, value);
		}

		public bool IsEnabled()
		{
			return true;
		}

		public bool IsEqualizerNone()
		{
			return _Settings.IsEqNone();
		}

		public bool IsSpectrumPossible()
		{
			return true;
		}

		public bool IsAgcPossible()
		{
			return true;
		}

		public bool AgcIsEnabled()
		{
			return _Settings.bAgcEnabled;
		}

		public void AgcEnable(bool en)
		{
			_Settings.bAgcEnabled =  en;
		}

	}
}
