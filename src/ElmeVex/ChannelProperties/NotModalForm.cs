/*
 * Keeps one non-modal channel-properties dialog tied to a channel node: ShowChannelProperties
 * stores the node for CreateForm and shows the dialog, and OnChangeSelectedChannel passes later
 * selections to it, reshowing it when the dialog type changes.
 */
using System;
using System.Windows.Forms;
using ChList;
using ElmeVex.CD.UICWrapper;
using Providers;
using UIC.DialogPanels;
using UIC.LeftSide;

namespace ElmeVex.ChannelProperties
{
	public class NotModalForm : NotModalFormBase
	{
		private Node m_ChannelForCreateForm = null;

		private EChannelPropertesDlgType m_LastDlgType = EChannelPropertesDlgType.None;
		/// <summary>
		/// Null and every non-CHANEL node give None; channel nodes give Ch.
		/// </summary>
		private EChannelPropertesDlgType GetDlgType(Node node)
		{
			if (node == null) return EChannelPropertesDlgType.None;
			if (node.Type != Node.EType.CHANEL)
				return EChannelPropertesDlgType.None;
			return EChannelPropertesDlgType.Ch;
		}
		protected override Form CreateForm()
		{
			return new UicDialogWrapperForm(ELeftSideMode.ChannelProperties, new DlgPanelInitParams { Node = m_ChannelForCreateForm, BoolParam = false });
		}

		public override void OnChangeSelectedChannel(Node selected)
		{
			if (m_Form == null || selected == null) return;

			EChannelPropertesDlgType curDlgType = GetDlgType(selected);
			// Non-channel selections leave the dialog, the stored node and m_LastDlgType
			// unchanged.
			if (curDlgType == EChannelPropertesDlgType.None)
				return;

			(m_Form as UIC.DialogPanels.ChListDlgPanels.ChannelProperies.IOnChangeSelectedChannel).OnChangeSelectedChannel(selected, curDlgType != m_LastDlgType);

			// Stored before the reshow below so that a form built then gets this channel.
			m_ChannelForCreateForm = selected;

			// Since m_LastDlgType starts as None, the first channel selection passes true and
			// reshows; later channel selections pass false and only notify the form.
			if (curDlgType != m_LastDlgType)
			{
				Form owner = m_Form == null ? null : m_Form.Owner;
				Hide();
				InvertShow(owner);
				m_LastDlgType = curDlgType;
			}
		}


		public void ShowChannelProperties(Form parent, Node ch)
		{
			m_ChannelForCreateForm = ch;
			InvertShow(parent);
		}
	}
}
