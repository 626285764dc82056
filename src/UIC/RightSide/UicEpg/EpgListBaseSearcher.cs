/*
 * Base for EPG searchers. It keeps the owner, through which a searcher reads the window, current
 * channel and time and moves the view, and a public search-mode flag. The default DoSearch and
 * OnSetChannel do nothing and IsFilterMode is false; subclasses override them.
 */
using System;
using System.Collections.Generic;
using BaseTypes;
using EPG;
using EPG.Data;
using ChList;
using UIC.AppWindows;
using UIC.Helpers;
using UIC.LeftSide;
using UIC.DialogPanels;
using static UIC.PlatformDepended.API;
using static CPC.PlatformDepended;
using System.Windows.Forms;

namespace UIC.RightSide.UicEpg
{
	public class EpgListBaseSearcher
	{
		public interface IEpgListBaseSearcherOwner
		{
			AppWindow IEpgListBaseSearcherOwner_OwnerAppWindow { get;}
			EpgChannel IEpgListBaseSearcherOwner_CurrentEpgChannel { get;}


			bool GotoUtcTime(Node current, List<Node> nodes, ChannelID resultChannelID, System.DateTime utc);
			System.DateTime GetCurrentUtcTime();
			void DoRequestFocus();
		}


		protected IEpgListBaseSearcherOwner _Owner;
		public virtual bool IsFilterMode { get{ return false; } }
		public bool _bSearchMode = false;

		public EpgListBaseSearcher(IEpgListBaseSearcherOwner model)
		{
			_Owner = model;
		}

		public virtual void DoSearch(string text, bool fromBegin)
		{

		}

		public virtual void OnSetChannel(Node node)
		{

		}
	}
}
