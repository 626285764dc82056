/*
 * Owner contract for a channel list model: supplies key handling and receives clicks and long
 * clicks by item position, the latter flagged when caused by a key.
 */
using BaseTypes;
using ChList;
using CPC.Customization;
using CPC.PlatformDepended;
using Tools;
using UIC.AppWindows;

using UIC.Actions;

namespace UIC.UIElemetModels
{
	public interface IChannelListModelOwner
	{
		BaseListKeyImp GetBaseListKeyImp();
		void OnClick(int position);
		void OnLongClick(int position, bool byKey);
	}
}
