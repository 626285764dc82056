using System;
using System.Collections.Generic;

namespace Providers
{
	/// <summary>An object of the TV-source tree: a tuner, an LNB, a switch, a positioner. Objects
	/// hang on the ports of their parent.</summary>
	public abstract class TvSourceItem
	{
		public enum EObjectFindMode { None = 0, Default = None, AnyDevice, FOR_PLAY, FindOrCreateNew, FirstDevice, FirstLnb, Full, GetMeOrParentOrOtherChild, OnlyPosition, SerchOnly }
		public enum EObjID { Base = 0, Tuner, LNB, OBJ_LNB = LNB, Switch, OBJ_SWITCH = Switch, Positioner, Manager, IpCamera, UrlSource, cs }

		TvSourceItem m_Parent;
		readonly List<TvSourceItem> m_Ports = new List<TvSourceItem>();

		public virtual EObjID GetID() { return EObjID.Base; }

		public TvSourceItem GetParent() { return m_Parent; }
		public void SetParent(TvSourceItem p) { m_Parent = p; }

		public virtual int GetPortCount() { return m_Ports.Count; }
		public TvSourceItem GetPort(int i) { return i >= 0 && i < m_Ports.Count ? m_Ports[i] : null; }
		public void SetPort(int i, TvSourceItem item)
		{
			while (m_Ports.Count <= i) m_Ports.Add(null);
			m_Ports[i] = item;
			if (item != null) item.m_Parent = this;
		}

		/// <summary>The port of this object that holds obj, or -1.</summary>
		public int FindObject(TvSourceItem obj) { return m_Ports.IndexOf(obj); }

		/// <summary>Every object under this one, depth first.</summary>
		public IEnumerable<TvSourceItem> GetAllChildren()
		{
			foreach (var p in m_Ports)
			{
				if (p == null) continue;
				yield return p;
				foreach (var c in p.GetAllChildren()) yield return c;
			}
		}

		public virtual string GetToolTip() { var t = this as ProviderType; return t != null ? t.GetCaption() : GetID().ToString(); }

		public virtual void ShowDialog(ProviderType.ShowBasicDialogParams prms) { }
	}
}
