/*
 * Cable, Terristeral2 and ATSC are combo-box models that pick one mux table for a tuner type. The
 * subclasses change only the tuner type, the value name and the caption. GetItemsList fetches the
 * tables through CheckTablesList, caches them in _CableList and builds the row captions, with a
 * "None" row first except for ATSC. The popup handler and OnChanged both map a chosen row back to
 * _CurrentID through that cached list, so GetItemsList must run before either of them. GetValue
 * turns _CurrentID back into the shown caption.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BaseTypes;
using CPC.Loc;
using Providers.Satellite;
using Providers.Satellite.Objects;
using Providers.Satellite.TranspondersBase;
using UIC.DialogPanels;
using UIC.PlatformDepended.API;

namespace UIC.UIElementModels.ComboBox
{
    class Cable : DVBPosition
    {
        /// <summary>
        /// Tables cached by the last GetItemsList call; row indexes from the popup and from
        /// OnChanged are resolved against this list.
        /// </summary>
        private List<ListInfo> _CableList;
        /// <summary>
        /// Row captions from the last GetItemsList call, including the leading "None" row when
        /// there is one; null until that call.
        /// </summary>
        private List<string> _SatTotalPositionsCaptions;

        public Cable(BaseDlgPanel context, CTransponderListID trID, UIC.Editors.IGroup group)
            : base(context, trID,group)
        {

        }

        protected override ETunerType GetTunerType()
        {
            return ETunerType.DvbC;
        }

        protected override string GetValue()
        {
            List<ListInfo> list = MuxTablesManager._m.GetListByType(GetTunerType());
            // An ATSC type with exactly one table shows that table's caption, even when _CurrentID
            // is empty.
            if (GetTunerType() == ETunerType.Atsc && list != null && list.Count == 1)
                return list[0].Caption;

            if (_CurrentID.IsEmpty())
                return CPC.Loc.g.GetString("None");

            if (list != null)
            {
                foreach (ListInfo li in list)
                {
                    if (li.m_ID.IsSame(_CurrentID))
                    {
                        return li.Caption;
                    }
                }
            }
            // Reached when _CurrentID is set but matches no table, or when the list is null.
            return CPC.Loc.g.GetString("Caption_Error");
        }

        protected override string GetValueName()
        {
            return "Options_Cable";
        }

		public override void OnShowPopupDialog()
        {
            // build list.
            int selected;
            List<string> list = GetItemsList(out selected);

            // show dlg.
            if (list == null || list.Count == 0)
                return;


            PlatformDialogs.ShowCustomListDlg(list, selected,GetCaption(), delegate(int index)
            {
                // The offset of one assumes a "None" row at the front. ATSC lists leave that row
                // out, so no offset applies to them.
                int offset = (GetTunerType() == ETunerType.Atsc) ? 0 : 1;
                // Example for a non-ATSC type with two tables: the rows are None, A, B, so index 2
                // selects _CableList[1] and index 0 clears the ID.
                _CurrentID = (index < offset) ? CTransponderListID.Empty : _CableList[index - offset].m_ID;
                SetValue(GetValue());
            }, false);
        }

        public override List<string> GetItemsList(out int selected)
        {
            _CableList = CheckTablesList();
            selected = -1;
			if (_CableList == null || _CableList.Count == 0)
                return null;

			List<string> names = new List<string>();
            if (GetTunerType() != ETunerType.Atsc)
            {
                names.Add( CPC.Loc.g.GetString("None"));
            }

            foreach (ListInfo li in _CableList)
            {
				names.Add(li.Caption);
                if (li.m_ID.IsSame(_CurrentID))
                {
					// selected is the row index in names, so for non-ATSC lists it is one more
					// than the table's position in _CableList; it stays -1 when no table matches.
					selected = names.Count - 1;
                }
            }
            _SatTotalPositionsCaptions = names;

			return names;
        }

		public override void OnChanged(string v)
        {
			// Without a built caption list there is nothing to map the text to, so the selection
			// stays unchanged.
			if (_SatTotalPositionsCaptions == null)
				return;

			int i = _SatTotalPositionsCaptions.IndexOf(v);
			// Same offset as the popup handler. The "None" row or an unknown caption clears the
			// selection.
			int offset = (GetTunerType() == ETunerType.Atsc) ? 0 : 1;
			_CurrentID = (i < offset) ? CTransponderListID.Empty :_CableList[i - offset].m_ID;		
		}
	}

	/// <summary>
	/// Uses ETunerType.DvbT with the Cable list handling, plus its own value name and caption.
	/// </summary>
	class Terristeral2 : Cable
    {
        public Terristeral2(BaseDlgPanel context, CTransponderListID trID, UIC.Editors.IGroup group)
            : base(context, trID,group)
        {
        }

        protected override ETunerType GetTunerType()
        {
            return ETunerType.DvbT;
        }

        protected override string GetValueName()
        {
            return "Options_Ter";
        }

        protected override string GetCaption()
        {
            return CPC.Loc.g.GetString("Terristeral");
        }
    }

    /// <summary>
    /// Uses ETunerType.Atsc, which makes the Cable methods drop the "None" row and its index
    /// offset.
    /// </summary>
    class ATSC : Cable
    {
        public ATSC(BaseDlgPanel context, CTransponderListID trID, UIC.Editors.IGroup group)
            : base(context, trID,group)
        {
        }

        protected override ETunerType GetTunerType()
        {
            return ETunerType.Atsc;
        }

        protected override string GetValueName()
        {
            return "Options_ATSC";
        }
        protected override string GetCaption()
        {
            return "ATSC";
        }
    }
}
