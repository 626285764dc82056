/*
 * Carries the parameters a left-side page is opened with, and saves and restores the open mode
 * across instance-state bundles. Most typed properties share one untyped _params slot, so setting
 * any one of them replaces the others. SavedBundleLeftSideInitParams keeps the last params object
 * in a static field, and only the mode numbers go into the bundle.
 */
using ChList;
using CPC;
using CPC.Scheduler;
using Providers;
using System;
using UIC.LeftSide;
using UIC.Managers;
using UIC.MenuModels;
using UIC.UIElementModels;
using static BaseEngine;

namespace UIC.LeftSide
{
	public class LeftSideInitParams 	// изначальные параметры для левой панели
	{
		public bool ForceLeftPanelReset;  // только при создании

		public GraphID GraphID = GraphID.Current();

		public EMenuMode MenuMode; // только при создании

		public ProvidersEngine.DialogResultAction ResultAction; // только при создании

		public String ErrorText; // только при создании

		/// <summary>
		/// Single slot behind the typed accessors below; each of their setters overwrites it.
		/// </summary>
		object _params;

		public Provider 					Provider 		{ get { return _params as Provider; } set { _params = value; } }
		/// <summary>
		/// DeviceID and AnimationEffect unbox directly, so a non-null value of another type throws
		/// InvalidCastException; null yields Empty or Normal. SchedulerItem casts directly too:
		/// null gives null.
		/// </summary>
		public BaseTypes.DeviceID					DeviceID 		{ get { if (_params != null) return (BaseTypes.DeviceID)_params; return BaseTypes.DeviceID.Empty; } set { _params = value; } }
		public SchedulerItem					SchedulerItem 	{ get { return (SchedulerItem)_params; } set { _params = value; } }
		public AnimationManager.EEffect			AnimationEffect { get { if (_params != null) return (AnimationManager.EEffect)_params; return AnimationManager.EEffect.Normal; } set { _params = value; } }

		public object 			ObjectParam 	{ get { return _params; } set { _params = value; } }

		public bool 			BoolParam;
		public Node 			Node			{ get { return _params as Node; } set { _params = value; } }
		/// <summary>
		/// With a Node stored, the tree comes from its ParentChannelTree; otherwise the slot is
		/// read as a ChannelTree, or null.
		/// </summary>
		public ChannelTree 		ChannelTree		{ get { if (_params is Node) return (_params as Node).ParentChannelTree; return _params as ChannelTree; } set { _params = value; } }

		public TvSourceItem	TvSourceItem			{ get { return _params as TvSourceItem; } set { _params = value; } }

		public UicMenuItem		ParentItem;
		public object 			TagForResultOrSecondParam;

		public CPC.Engines.SetChannelParams		_SetChannelParams;

		public MenuPanelResult Result; // только при закрытии
		//***********
		public LeftSideInitParams () {}
		public LeftSideInitParams (EMenuMode mm) { MenuMode = mm; }
		public LeftSideInitParams (EMenuMode mm, Node node) { MenuMode = mm; Node = node; }
		public LeftSideInitParams (AnimationManager.EEffect hm) { AnimationEffect = hm; }
		public LeftSideInitParams (Provider prov) { Provider = prov; }
		public LeftSideInitParams (Provider prov, ProvidersEngine.DialogResultAction ra) { Provider = prov; ResultAction = ra; }

		public static bool IsSame (ELeftSideMode mode, LeftSideInitParams p1, LeftSideInitParams p2)
		{
			// Only Menu mode compares anything: two params match when their MenuMode values are
			// equal, and a null on either side counts as different. Every other mode treats any
			// two params as the same.
			if (mode == ELeftSideMode.Menu) {
				if (p1 == null || p2 == null)
					return false;
				return p1.MenuMode == p2.MenuMode;
			}
			return true;
		}

	}

	//=========================================================
	class SavedBundleLeftSideInitParams
	{
		/// <summary>
		/// Holds the params object itself rather than a copy in the bundle, so a restore gets back
		/// the same instance that was last saved.
		/// </summary>
		static LeftSideInitParams _SavedInitPeram;

		public static void SaveInstanceState (UIC.UIElementModels.MyBundle state, ELeftSideMode MenuPanelMode, LeftSideInitParams p)
		{
			state.PutInt ("MenuPanelMode", (int)MenuPanelMode);
			if (p != null) {
				_SavedInitPeram = p;
				if (MenuPanelMode == ELeftSideMode.Menu)
					state.PutInt("MenuMode", (int)p.MenuMode);
			}
		}

		//************************************************
		public static ELeftSideMode RestoreInstanceState(UIC.UIElementModels.MyBundle state, ref LeftSideInitParams imps)
		{
			// A bundle without the key yields ELeftSideMode.Max.
			ELeftSideMode readed = (ELeftSideMode)state.GetInt ("MenuPanelMode", (int)ELeftSideMode.Max);
			if (_SavedInitPeram != null)
				imps = _SavedInitPeram;

			// Only on that path is MenuMode read, and it defaults to Main. A null imps is created
			// here if no params were saved earlier.
			if (readed == ELeftSideMode.Menu) {
				if (imps == null)
					imps = new LeftSideInitParams ();
				imps.MenuMode = (EMenuMode)state.GetInt("MenuMode", (int)EMenuMode.Main);

			}
			return readed;
		}
	}
}
