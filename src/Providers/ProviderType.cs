/*
 * One source kind on a device: it owns an optional single provider and a list of further
 * providers, reports them through GetProvidersOfTuner, and opens the UI properties dialog for the
 * single one. Save and Load walk the providers in list order, and each provider gets a section
 * derived from the type's key. Subclasses override the virtual getters to change captions,
 * provider lists and setup needs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseTypes;

namespace Providers
{
	/// <summary>A kind of TV source on one device: it makes and holds the device's providers.</summary>
	public class ProviderType : TvSourceItem
	{
		public class ShowBasicDialogParams
		{
			public ProvidersEngine.MyDialogOwner Owner;
			public ProvidersEngine.DialogResultAction ResultAction;
			public bool BoolParam;
			public ShowBasicDialogParams(ProvidersEngine.MyDialogOwner owner, ProvidersEngine.DialogResultAction resultAction)
			{
				Owner = owner;
				ResultAction = resultAction;
			}
		}

		public DeviceIDWT m_ID;
		public Devices.DeviceInfoWrapper DeviceInfo;
		public Provider m_SingleProvider;
		protected List<Provider> m_Providers = new List<Provider>();
		protected string m_Caption;

		public ProviderType(DeviceIDWT devID)
		{
			m_ID = devID;
		}

		public virtual string GetCaption() { return string.IsNullOrEmpty(m_Caption) ? Devices.DeviceInfoWrapper.GetDeviceTypeCaption(m_ID.m_TunerType) : m_Caption; }
		public void SetCaption(string c) { m_Caption = c; }
		public virtual DeviceID GetDeviceID() { return m_ID.m_ID; }
		public DeviceIDWT GetDeviceIDWT() { return m_ID; }
		public virtual ETunerTypes GetTunerType() { return m_ID.m_TunerType; }
		public virtual bool IsNeedSubItemsInTree() { return true; }
		/// <summary>True while the source has no settings yet and must be set up before use.</summary>
		public virtual bool IsRequestSetup() { return false; }

		/// <summary>The first object of that kind wired to this source.</summary>
		public TvSourceItem FindObjectByID(EObjID id) { foreach (var c in GetAllChildren()) if (c.GetID() == id) return c; return null; }

		public virtual List<Provider> GetProvidersOfTuner(EGetProvidersType t)
		{
			var l = new List<Provider>(m_Providers);
			// The result is a copy, and the single provider appears first and only once, even if
			// it was also added to m_Providers.
			if (m_SingleProvider != null && !l.Contains(m_SingleProvider)) l.Insert(0, m_SingleProvider);
			return l;
		}
		public void AddProvider(Provider p) { m_Providers.Add(p); }
		public void RemoveProvider(Provider p) { m_Providers.Remove(p); }

		/// <summary>Asks the UI for the properties dialog of this source.</summary>
		public virtual void ShowBasicDialog(ShowBasicDialogParams prms)
		{
			var api = PEMain.st == null ? null : PEMain.st.Dialogs;
			// When no dialogs api is registered nothing opens, and the result action is never
			// called.
			if (api != null) api.ProviderPropertiesDlg(new ProvidersEngine.ProviderPropertiesDlgParams(prms, m_SingleProvider, GetDeviceID()));
		}
		public void ShowBasicDialog(ProvidersEngine.MyDialogOwner owner, ProvidersEngine.DialogResultActionWithResult ra) { ShowBasicDialog(new ShowBasicDialogParams(owner, ra)); }

		public virtual VOD.IVodSource ProviderExtApi_GetVodSource() { return null; }

		public virtual void Save(ProvidersConfigFile ini, string key)
		{
			ini.WriteString(key, "Caption", m_Caption ?? "");
			// Sections are keyed by list index; for example, key 5 gives 5.0, 5.1 and 5.s for the
			// single provider. Reordering the list between Save and Load shifts which settings
			// each provider reads.
			for (int i = 0; i < m_Providers.Count; i++) m_Providers[i].Save(ini, key + "." + i);
			if (m_SingleProvider != null) m_SingleProvider.Save(ini, key + ".s");
		}
		public virtual void Load(ProvidersConfigFile ini, string key)
		{
			m_Caption = ini.ReadString(key, "Caption", "");
			// Only existing providers are filled and none are created, so the list must be built
			// before this call.
			for (int i = 0; i < m_Providers.Count; i++) m_Providers[i].Load(ini, key + "." + i);
			if (m_SingleProvider != null) m_SingleProvider.Load(ini, key + ".s");
		}
	}
}
