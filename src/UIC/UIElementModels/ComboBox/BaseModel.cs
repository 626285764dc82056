/*
 * Base for combo-box element models: it creates a view through a factory and keeps it in step with
 * the value and caption that subclasses supply. Most members use _View without a null check, so
 * CreateView must run first; only SetValue and GetValueFromUI work without a view. Subclasses fill
 * item lists in OpenPopupMenuHelper, which both the popup dialog and GetItemsList call, and
 * selections reach OnChangeEvent through OnChanged.
 */
using static CPC.Loc;
using System;
using System.Collections.Generic;
using System.Text;
using UIC.DialogPanels;
using UIC.PlatformDepended;

namespace UIC.UIElementModels.ComboBox
{
	public abstract class BaseModel : TextBoxBaseModel
	{
		protected ITextBoxBaseView _View;
		public delegate void OnChangeEventHandler(int index, string value);
		public OnChangeEventHandler OnChangeEvent;

		protected abstract string GetValue();
		protected abstract string GetCaption();

		/// <summary>
		/// Starts true and changes only through SetVisible; it is not read back from the view.
		/// </summary>
		private bool _bVisible = true;

		public BaseModel(UIC.DialogPanels.BaseDlgPanel context)
			: base(context)
		{
		}

		protected void CreateView(UIC.DialogPanels.BaseDlgPanel context, IGroup group = null)
		{
			// With no group given, the view is placed in the creator's root group.
			if (group == null) group = context.Creator.RootGroup;
			_View = UIElementModelsViewCreator.Factory.CreateComboBoxView(group, this);
			// When a saved state exists, the value stored under GetValueName is used, with
			// GetValue passed as its default.
			_View.SetValue(context.State == null ? GetValue() : context.State.GetString(GetValueName(), GetValue()));
			_View.SetCaption(GetCaption());
			_View.SetTooltip(GetToolTip());
		}

		protected void UpdateTooltip()
		{
			_View.SetTooltip(GetToolTip());
		}

		protected void SetValue(string s)
		{
			if (_View != null) _View.SetValue(s);
		}

		public bool IsVisible()
		{
			return _bVisible;
		}

		public override void SetVisible(bool v)
		{
			_bVisible = v;
			_View.SetVisible(v);
		}

		public override void SetMinWidthID(ESetMinWidthIDParam param)
		{
			_View.SetMinWidthID(param);
		}

		public void UpdateCaption()
		{
			_View.SetCaption(GetCaption());
		}

		public virtual void UpdateValue()
		{
			_View.SetValue(GetValue());
		}

		public override void OnSkinChanged()
		{
			_View.OnSkinChanged();
		}

		public override void OnChangeLocalization()
		{
			_View.SetCaption(GetCaption());
			_View.SetTooltip(GetToolTip());
		}

		public override void SetEnabled(bool en)
		{
			_View.SetEnabled(en);
		}

		public virtual bool IsNeedPropertiesButton()
		{
			return false;
		}

		public virtual void OnOptionsButtonClick()
		{

		}

		public override void OnSaveInstanceState(MyBundle state)
		{
			state.PutString(GetValueName(), _View.GetValue());
		}

		public override string GetValueFromUI()
		{
			return _View == null ? GetValue() : _View.GetValue();
		}

		protected virtual String GetToolTip()
		{
			return null;
		}

		protected virtual string GetValueName()
		{
			return "";
		}

		public virtual void OnChanged(string v)
		{
			if (OnChangeEvent != null)
			{
				int n;
				List<string> lst = GetItemsList(out n);
				// The index returned by GetItemsList is discarded; the reported index is the
				// position of v, or -1 if v is not in the list.
				n = lst.IndexOf(v);
				OnChangeEvent(n, v);
			}
		}

		protected virtual bool IsPossibleForSelection(String v)
		{
			return true;
		}

		public override void OnShowPopupDialog()
		{
			List<string> list = new List<string>();
			int current = -1;
			OpenPopupMenuHelper(_View.GetValue(), list, ref current);
			API.PlatformDialogs.ShowCustomListDlg(list, current, GetCaption(), (int index) =>
				{
					// The view only takes values IsPossibleForSelection accepts, but OnChanged
					// fires for every pick.
					if (IsPossibleForSelection(list[index])) _View.SetValue(list[index]);
					OnChanged(list[index]);
				}, false);
		}

		public override List<string> GetItemsList(out int selected)
		{
			List<string> list = new List<string>();
			selected = -1;
			// Built from the model's GetValue, whereas the popup starts from the view's current
			// value.
			OpenPopupMenuHelper(GetValue(), list, ref selected);
			return list;
		}

		public virtual void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
		{

		}
	}
}
