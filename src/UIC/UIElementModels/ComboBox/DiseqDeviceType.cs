/*
 * DiseqDeviceType is a combo-box model that sets what sits on one port of a source item: nothing,
 * a switch of a given type, or a positioner. The constructor reads the current device from the
 * parent's port. GetCaption maps each type to the text the combo shows and to the text it parses
 * back. OnOK compares the chosen type with _Current and rewires the port tree, moving the existing
 * child under the new device or back up to the parent. OnChanged runs OnOK at once, so each pick
 * changes the tree before the change event fires.
 */
using System.Collections.Generic;
using BaseTypes;
using CPC.Loc;
using Providers;
using Providers.Satellite;
using Providers.Satellite.Objects;
using UIC.DialogPanels;
using UIC.Editors;

namespace UIC.UIElementModels.ComboBox
{
    public class DiseqDeviceType : BaseModel
    {
        private TvSourceItem _Parent;
        private EDiseqTypes _Current;
		private int _PortIndex;
		public EDiseqTypes Current
		{
			get { return _Current; }
		}
        /// <summary>
        /// Sets the order of the popup rows and the captions that GetLnbTypeFromUI can recognise.
        /// </summary>
        EDiseqTypes[] _Types = { EDiseqTypes.None,
                                 EDiseqTypes.Switch10,
                                 EDiseqTypes.Switch11,
                                 EDiseqTypes.SwitchMulti,
                                 EDiseqTypes.SwitchBust,
                                 EDiseqTypes.SwitchUnKnown,
                                 EDiseqTypes.Positioner};

        public DiseqDeviceType(BaseDlgPanel context, TvSourceItem parent, int portIndex):base(context)
        {
            _Parent=parent;
			_PortIndex = portIndex;
			TvSourceItem p = _Parent.GetPort(portIndex);
            _Current = EDiseqTypes.None;

			if (p != null)
			{
				// A switch reports its own switch type, a positioner maps to Positioner, and any
				// other kind of port counts as None.
				switch (p.GetID())
				{
					case TvSourceItem.EObjID.Switch:
						_Current = ((Providers.Satellite.Objects.Switch)p).GetSwitchType();
						break;
					case TvSourceItem.EObjID.Positioner:
						_Current =EDiseqTypes.Positioner;
						break;
					default:
						_Current = EDiseqTypes.None;
						break;
				}
			}
            CreateView(context, null);
        }

        protected override string GetValue()
        {
            return GetCaption(_Current);
        }

        protected override string GetValueName()
        {
            return "DiseqDeviceType";
        }

        protected override string GetCaption()
        {
            return CPC.Loc.g.GetString("DiseqDevice");
        }

		public override void OnChanged(string v)
		{
			OnOK(); //to generate diseqc and udp ports
			// The event gets 0 and the caption text, and it fires only after OnOK has already
			// rebuilt the tree.
			if (OnChangeEvent != null)
				OnChangeEvent(0, v);
		}

		private EDiseqTypes GetLnbTypeFromUI()
        {
            string uiV = GetValueFromUI();
            foreach (EDiseqTypes t in _Types)
            {
                if (uiV == GetCaption(t))
                    return t;
            }
            // Text that matches no known caption reads as None.
            return EDiseqTypes.None;
        }

        public override EApplyDialogResult OnOK()
        {
            EDiseqTypes v = GetLnbTypeFromUI();
			if (_Current == v)
				return EApplyDialogResult.NoChanged;

			// When this billing check fails, the choice is reset to None, the combo text is
			// refreshed and an error sound plays; the tree stays as it was.
			if (!CPC.PlatformDepended.AppBilling.CheckAndShowLimitMessage())
			{
				_Current = EDiseqTypes.None;
				SetValue(GetValue());
				UIC.PlatformDepended.API.UiSounds.PlayError();
				return EApplyDialogResult.Error;
			}


			TvSourceItem root = _Parent;
			TvSourceItem oldPort = _Parent.GetPort(_PortIndex);
			// oldUdp is the child at port 0 of the current device, and it is what gets carried
			// over when the device is replaced.
			TvSourceItem oldUdp = oldPort == null ? null : oldPort.GetPort(0);// udp
            
			// A second check, made only for a choice other than None, also resets to None, but it
			// reports Changed rather than Error.
			if (v != EDiseqTypes.None && !CPC.PlatformDepended.AppBilling.CheckAndShowLimitMessage())
            {
				_Current = EDiseqTypes.None;
				SetValue(GetValue());
				return EApplyDialogResult.Changed;
            }

            if (v == EDiseqTypes.Positioner)
            {
                Positioner positioner;
                positioner = new Positioner(root);

                // Coming from None, the current port itself becomes the positioner's child, and
                // the positioner takes root port 0.
                if (_Current == EDiseqTypes.None) // make positioner
                {
                    root.SetPort(0, positioner);
                    positioner.SetParent(root);

					positioner.SetPort(0,oldPort);
					oldPort.SetParent(positioner);
                }
                else//depricate swith and set postioner
                {
                    // Coming from a switch, the switch is dropped and only its port 0 child moves
                    // under the new positioner.
                    if (oldUdp !=null)
					    oldUdp.SetParent(positioner);

					positioner.SetPort(0,oldUdp);

					positioner.SetParent(root);
                    root.SetPort(0, positioner);
                }
            }
			else if (v == EDiseqTypes.None)
			{
				// Removing the device lifts its port 0 child straight into root port 0; a null
				// child leaves that port empty.
				TvSourceItem port = oldPort.GetPort(0);//positioner or udp port
				root.SetPort(0, port);
				if (port != null)
					port.SetParent(root);

			}
            else
            {
				// An existing switch only changes its type and keeps its ports.
				if (oldPort is Providers.Satellite.Objects.Switch)
				{
					((Providers.Satellite.Objects.Switch)oldPort).SetSwitchType(v);
				}
				else
				{
					Providers.Satellite.Objects.Switch newSwitch = new Providers.Satellite.Objects.Switch(root);
					newSwitch.SetSwitchType(v);
					root.SetPort(0, newSwitch);
					newSwitch.SetParent(root);

					// When a positioner is replaced, only its port 0 child is carried over to the
					// new switch.
					if (oldPort is Positioner)
					{
						 
						if (oldUdp != null)
						{
							newSwitch.SetPort(0, oldUdp);
							oldUdp.SetParent(newSwitch);
						}
					}
					else
					{
						// Otherwise the old port becomes port 0 of the new switch. The remaining
						// ports get new Lnb objects unless the customization bool is set.
						newSwitch.SetPort(0, oldPort);
						if (!CPC.Customization.CpcEnginesCustomManager.Current.GetDefault_BoolValue(CPC.Customization.ECpcBool.CalranexUpc070)) // one input for all
						{
							for (int i = 1; i < newSwitch.GetPortCount(); i++)
							{
								Providers.Satellite.Objects.Lnb lnb = new Providers.Satellite.Objects.Lnb(newSwitch);
								newSwitch.SetPort(i, lnb);
							}
						}
						oldPort.SetParent(newSwitch);
					}
				}
            }

            // _Current moves to the new type only after the tree has been rebuilt.
            _Current = v;
            return EApplyDialogResult.Changed;
        }

        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            foreach (EDiseqTypes t in _Types)
            {
                string v = GetCaption(t);
                // current is the row index in the whole list, counting any rows added before this
                // call.
                if (v == currentValue)
                    current = list.Count;
                list.Add(v);
            }
        }

		public static string GetCaption(EDiseqTypes type)
		{
			switch (type)
			{
				case EDiseqTypes.None:
					return CPC.Loc.g.GetString("None");
				case EDiseqTypes.SwitchBust:
					return CPC.Loc.g.GetString("Switch_Bust");
				case EDiseqTypes.SwitchUnKnown:
					return CPC.Loc.g.GetString("Switch_22");
				case EDiseqTypes.Switch10:
					return CPC.Loc.g.GetString("Switch_10");
				case EDiseqTypes.Switch11:
					return CPC.Loc.g.GetString("Switch_11");
				case EDiseqTypes.SwitchMulti:
					return CPC.Loc.g.GetString("Switch_Multiswitch");
				case EDiseqTypes.Positioner:
					return CPC.Loc.g.GetString("Positioner");

				// Types outside the switch gives an empty caption.
				default:
					return "";
			}
		}
    }
}
