/*
 * Models for dialog-panel UI elements. Each model keeps the state and behavior, and a platform
 * view created through UIElementModelsViewCreator.Factory does the drawing, so most methods pass
 * straight through to that view. Models derived from UIElementBaseModel give their panel to its
 * constructor, which adds each one to the panel's List. Constructors read any saved value from the
 * panel's State bundle and fall back to a default when State is null. OnSaveInstanceState writes
 * the value back under the same key. Some models also start work elsewhere: the status line queues
 * provider and guide tasks and listens for their report events, the URL panel fills its value from
 * the clipboard, files or history, and the source slot button opens LNB properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UIC.AppWindows;
using UIC.Helpers;
using UIC.LeftSide;
using UIC.RightSide;
using UIC.DialogPanels;
using UIC.MenuModels;
using UIC.PopupDialogs;
using static UIC.PlatformDepended.API;
using ExchangeHub;
using Providers;
using CPC;
using CPC.Customization;
using static CPC.Loc;
using static UIC.Options;

using System.Threading;

using sysEx = System.Exception;
using sysConvert = System.Convert;
using NoPCL;
using System.Security.Cryptography;
using UIC.UIElementModels;
using ci = CPC.Customization.GlobalCPC;
using g = CPC.Loc.g;
using PortInfo = Providers.TvSourceItem;
using EApplyDialogResult = UIC.DialogPanels.EApplyDialogResult;
namespace UIC.UIElementModels
{
    /// <summary>
    /// Button for one port slot of a parent source item, picked by index. Its caption and tooltip
    /// come from whatever port sits in that slot.
    /// </summary>
    internal class TvSourceItem : ButtonModel
    {
        /// <summary>
        /// Parent whose slot at _Index this button shows and edits; OnClick can fill an empty slot.
        /// </summary>
        PortInfo _ParentItem;
        int _Index;
        /// <summary>
        /// The base call gets an empty caption and the port's tooltip, or an empty tooltip when the
        /// slot is empty. The real caption is set in the body because GetCaption reads _Index,
        /// which is assigned only after the base constructor has run.
        /// </summary>
        public TvSourceItem(BaseDlgPanel context, IGroup group, PortInfo ParentItem, int index)
            : base(context, group, "", ParentItem.GetPort(index) == null ? "" : ParentItem.GetPort(index).GetToolTip(), null, false, false)
        {
            _ParentItem = ParentItem;
            _Index = index;
            SetCaption(GetCaption(_ParentItem.GetPort(index)));
        }

        /// <summary>
        /// Builds "#n " from the zero-based slot index, so index 0 gives "#1 ". When the
        /// customization flag is on, it appends the caption of the port's first sub-port if that is
        /// a SatellitePosition, and the localized "None" otherwise. An empty slot and a
        /// non-satellite port therefore both read as "#1 None". With the flag off, only the number
        /// is shown.
        /// </summary>
        string GetCaption(PortInfo it)
        {
            string s = $"#{_Index + 1} ";
            if (CPC.Customization.CpcEnginesCustomManager.Current.GetDefault_BoolValue(ECpcBool.Common_GroupInGuideContext_1))
            {
                if (it != null)
                {
                    PortInfo port = it.GetPort(0);
                    if (port != null)
                    {
                        if (port is Providers.Satellite.Objects.SatellitePosition) return s + ((Providers.Satellite.Objects.SatellitePosition)port).GetCaption();
                    }
                }
                return s + g.GetString("None");

            }
            else
            {
                return s;
            }
        }

        /// <summary>
        /// Opens the LNB properties page for this slot. An empty slot is first filled with a new
        /// Lnb owned by the parent, and the port is then read back from the slot for the page
        /// parameters.
        /// </summary>
        public override void OnClick()
        {
            DlgPanelInitParams p = new DlgPanelInitParams();
            if (_ParentItem.GetPort(_Index) == null)
            {
                _ParentItem.SetPort(_Index, new Providers.Satellite.Objects.Lnb(_ParentItem));
            }
            p.TvSourceItem = _ParentItem.GetPort(_Index);
            _Context.OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.LnbProperties, ERightSideMode.NoneExtOrRadio, p);
            // The caption is recomputed only on the Win platform, after the mode switch has
            // returned.
            if (ci.CpcPlatform == ECpcPlatform.Win)
            {
                SetCaption(GetCaption(_ParentItem.GetPort(_Index)));
            }
        }
    }
}
namespace UIC.UIElementModels
{
    /// <summary>
    /// Image element that passes image data and the margin flag to its view and runs the click
    /// callback given at construction.
    /// </summary>
    public class CoverImageModel : UIElementBaseModel
    {
        ICoverImageView _View;
        SimpleEventHandler _Click;
        public CoverImageModel(BaseDlgPanel context, IGroup group, SimpleEventHandler click)
            : base(context)
        {
            _Click = click;
            _View = UIElementModelsViewCreator.Factory.CreateCoverImageModelView(this, group);
        }

        public void SetImage(string fname, byte[] streamImage)
        {
            _View.IVodCollectionModelView_SetImage(fname, streamImage);
        }
        public void EnableLeftMargin(bool en)
        {
            _View.IVodCollectionModelView_EnableLeftMardin(en);

        }
        public void OnClick()
        {
            // A null callback makes the click do nothing.
            if (_Click != null) _Click.Invoke();
        }

    }
}
namespace UIC.UIElementModels
{
    /// <summary>
    /// Divider line whose only behavior is visibility.
    /// </summary>
    public class DivLineModel : UIElementBaseModel
    {
        IDivLineView _View;
        public DivLineModel(BaseDlgPanel context, IGroup group)
            : base(context)
        {
            _View = UIElementModelsViewCreator.Factory.CreateDivLiveView(group);
        }

        public override void SetVisible(bool v)
        {
            _View.IDivLineView_SetVisible(v);
        }
    }
}
namespace UIC.UIElementModels
{
    /// <summary>
    /// Text label; every member passes through to the view built with the caption, style, wrap and
    /// focus flags given to the constructor.
    /// </summary>
    public class LabelModel : UIElementBaseModel
    {
        ILabelView _View;
        public LabelModel(BaseDlgPanel context, IGroup group, string caption, bool captionStyle = false, bool isWrapContent = false, bool isFocusable = false)
            : base(context)
        {
            _View = UIElementModelsViewCreator.Factory.CreateLabelTextView(group, this, caption, captionStyle, isWrapContent, isFocusable);
        }
        /// <summary>
        /// Visibility is read from the view on each access rather than cached.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return _View.IsVisible();
            }
        }
        public override void SetVisible(bool v)
        {
            _View.SetVisible(v);
        }
        public void SetText(string s)
        {
            _View.SetText(s);
        }
        public object GetView()
        {
            return _View.GetView();
        }
        public void SetErrorColor(bool v = true)
        {
            _View.SetErrorColor(v);
        }
        public void AddOnClick(Action ev)
        {
            _View.AddOnClick(ev);
        }
        public void SetMargin(double left, double top, double right, double bottom)
        {
            _View.SetMargin(left, top, right, bottom);
        }


    }
}
namespace UIC.UIElementModels
{
    /// <summary>
    /// Menu row built from a UicMenuItem, its position and an optional radio index, which defaults
    /// to -1.
    /// </summary>
    public class MenuItemModel : UIElementBaseModel
    {
        internal IMenuItemPanelView _View;
        UicMenuItem _Item;
        public MenuItemModel(BaseDlgPanel context, int index, UicMenuItem item, int radioIndexIndex = -1)
            : base(context)
        {
            _Item = item;
            // The view goes into the root group of the panel's creator, so context must not be
            // null here even though the base constructor accepts null.
            _View = UIElementModelsViewCreator.Factory.CreateMenuItemPanelView(context.Creator.RootGroup, this, item, index, radioIndexIndex);
        }

        public override void SetVisible(bool en)
        {
            _View.SetVisible(en);
        }
        public bool IsVisible()
        {
            return _View.IsVisible();
        }
        public override void OnSkinChanged()
        {
            _View.OnSkinChanged();
        }
        public override void OnChangeLocalization()
        {
        }
    }
}
namespace UIC.UIElementModels
{
    /// <summary>
    /// Container created in the panel's root group. GetGroup hands out its group so other elements
    /// can use it as their parent, and RemoveAll is passed to the view.
    /// </summary>
    public class MyGroupModel : UIElementBaseModel
    {
        IMyGroupView _View;

        public MyGroupModel(BaseDlgPanel context)
            : base(context)
        {
            _View = UIElementModelsViewCreator.Factory.CreateMyGroupView(context.Creator.RootGroup, this);
        }

        public IGroup GetGroup()
        {
            return _View.IMyGroupView_GetGroup();
        }

        public void RemoveAll()
        {
            _View.IMyGroupView_RemoveAll();
        }
    }
}
namespace UIC.UIElementModels
{
    /// <summary>
    /// Two-part grid in the panel's root group. The left and right parents it returns can be passed
    /// as the group argument when creating elements for each side.
    /// </summary>
    public class MyHorisontalGridModel : UIElementBaseModel
    {
        IHorisontalGrid _View;
        public MyHorisontalGridModel(BaseDlgPanel context)
            : base(context)
        {
            _View = UIElementModelsViewCreator.Factory.CreateMyHorizontalGrid(context.Creator.RootGroup);
        }

        public IGroup IGroup_GetLeftParent()
        {
            return _View.IGroup_GetLeftParent();
        }

        public IGroup IGroup_GeRightParent()
        {
            return _View.IGroup_GeRightParent();
        }

    }
}
namespace UIC.UIElementModels
{

    /// <summary>
    /// Password box whose caption and saved-state key both come from its EType, so password boxes
    /// of different types on one panel keep separate values.
    /// </summary>
    public class PasswordModel : TextBoxBaseModel
    {
        /// <summary>
        /// Role of the box; each value picks a localized caption in the constructor and becomes
        /// part of the state key.
        /// </summary>
        public enum EType
        {
            Old,
            New,
            Confirm,
            Single,
            ParentSingle,
        }
        EType _Type;
        private ITextBoxBaseView _View;

        public PasswordModel(BaseDlgPanel context, IGroup group, EType type, string def = "", string tooltip = "")
        : base(context)
        {

            _View = UIElementModelsViewCreator.Factory.CreatePasswordView(group, this);
            _Type = type;
            // With saved state, the stored value takes the place of def, and a null result is
            // shown as an empty string.
            string v = context.State == null ? def : context.State.GetString(GetValueName(), def);
            _View.SetValue(v == null ? "" : v);
            string s = "";
            // Each of the five values sets a caption; the caption stays empty only for a value
            // outside them.
            switch (type)
            {
                case EType.New:
                    s = g.GetString("PC_NewPassword"); ;
                    break;
                case EType.Old:
                    s = g.GetString("PC_OldPassword");
                    break;
                case EType.Confirm:
                    s = g.GetString("PC_ConfirmPassword");
                    break;
                case EType.Single:
                    s = g.GetString("Password");
                    break;
                case EType.ParentSingle:
                    s = g.GetString("Parent Password");
                    break;

            }
            _View.SetCaption(s);
            _View.SetTooltip(tooltip);
            _View.SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
        }
        /// <summary>
        /// Unlike TextBoxModel, no list dialog is offered here; the editor gets focus directly.
        /// </summary>
        public override void OnShowPopupDialog()
        {
            _View.ITextBox_RequestFocusOnEditor();
        }

        public override void SetVisible(bool v)
        {
            _View.SetVisible(v);
        }

        public override void SetEnabled(bool en)
        {
            _View.SetEnabled(en);
        }
        public override void OnSaveInstanceState(MyBundle state)
        {
            state.PutString(GetValueName(), GetValueFromUI());
        }

        public override string GetValueFromUI()
        {
            return _View.GetValue();
        }
        public void SetValueFromUI(string s)
        {
            _View.SetValue(s);
        }

        public void SetDoneAndNextEventFromKeyboard(SimpleEventHandler ev)
        {
            _View.ITextBox_SetDoneAndNextEventFromKeybaord(ev);
        }

        public override void SetMinWidthID(ESetMinWidthIDParam param)
        {
            _View.SetMinWidthID(param);
        }

        public void RequestFocusOnEditor()
        {
            _View.ITextBox_RequestFocusOnEditor();
        }
        /// <summary>
        /// Key in the panel's state bundle, for example "Password_Confirm" for EType.Confirm.
        /// Because it is protected virtual, a derived class can use another key.
        /// </summary>
        protected virtual string GetValueName()
        {

            return "Password_" + _Type.ToString();
        }

        /// <summary>
        /// No suggestion list: selected is -1 and the list is empty, so nothing is offered to pick.
        /// </summary>
        public override List<string> GetItemsList(out int selected)
        {
            selected = -1;
            return new List<string>();
        }
    }
}
namespace UIC.UIElementModels
{
    /// <summary>
    /// Progress bar whose value and maximum pass to the view unchanged.
    /// </summary>
    public class ProgressBarModel : UIElementBaseModel
    {
        private IOptionsProgressBarView _View;
        public ProgressBarModel(BaseDlgPanel context, IGroup group)
            : base(context)
        {
            _View = UIElementModelsViewCreator.Factory.CreateProgressBarView(group, this);
        }

        public override void SetVisible(bool v)
        {
            _View.SetVisible(v);
        }
        public void SetValue(int v)
        {
            _View.SetValue(v);
        }
        public void SetMax(int v)
        {
            _View.SetMax(v);
        }

    }
}
namespace UIC.UIElementModels
{
    /// <summary>
    /// Row for one satellite position holding an integer alias. The user steps the alias with the
    /// left and right keys or toggles it with Enter or a click. The value lives in the view and is
    /// saved in the panel state under the position number.
    /// </summary>
    public class SatPositionItemModel : UIElementBaseModel
    {
        public const int MinValue = 0;
        /// <summary>
        /// Upper bound for Right_Click; Left_Click stops at 0 on its own.
        /// </summary>
        public const int MaxValue = 99;
        private ISatPositionItemView _View;
        private MyBundle _State;
        public int _Position;
        public SatPositionItemModel(BaseDlgPanel context, int position, string name, int alias)
            : base(context)
        {
            _Position = position;
            _State = context.State;

            _View = UIElementModelsViewCreator.Factory.CreateSatPositionItemView(context.Creator.RootGroup, this);
            // Saved state, when present, takes the place of the alias passed in; the key is the
            // position number as text.
            _View.ISatPositionItemView_SetText(_State != null ? _State.GetInt(GetValueName(), alias) : alias, name);
        }
        public int GetAlias()
        {
            return _View.ISatPositionItemView_GetAliasValue();
        }

        public override void OnSaveInstanceState(MyBundle state)
        {
            state.PutInt(GetValueName(), _View.ISatPositionItemView_GetAliasValue());
        }

        String GetValueName()
        {
            return _Position.ToString();
        }

        /// <summary>
        /// Toggles between 0 and -1: a negative alias becomes 0, and any other value, including a
        /// positive one such as 7, becomes -1.
        /// </summary>
        public void OnClick()
        {
            if (GetAlias() < 0) _View.ISatPositionItemView_SetAliasValue(0);
            else _View.ISatPositionItemView_SetAliasValue(-1);
        }

        public void SetValue(int v)
        {
            _View.ISatPositionItemView_SetAliasValue(v);
        }

        /// <summary>
        /// Handles DpadLeft, DpadRight and Enter. Each one acts and plays its sound only on key
        /// down, but returns true on both down and up, so the key counts as handled either way. Any
        /// other key returns false.
        /// </summary>
        public bool row_KeyPress2(UICKeyEventArgs args)
        {
            bool FhResult = false;
            switch (args.UpdatedKey)
            {
                case Actions.MyKeycode.DpadLeft:
                    if (args.bIsDown)
                    {
                        UiSounds.PlayLeft();
                        Left_Click(null, null);
                    }
                    FhResult = true;
                    break;
                case Actions.MyKeycode.DpadRight:
                    if (args.bIsDown)
                    {
                        UiSounds.PlayRight();
                        Right_Click(null, null);
                    }
                    FhResult = true;
                    break;
                case Actions.MyKeycode.Enter:
                    if (args.bIsDown)
                    {
                        UiSounds.PlayClick();
                        OnClick();
                    }
                    FhResult = true;
                    break;


            }
            return FhResult;
        }
        /// <summary>
        /// Steps the alias down by one with a floor of 0: 5 becomes 4, 0 stays 0, and -1 also
        /// becomes 0.
        /// </summary>
        public void Left_Click(object sender, EventArgs e)
        {
            int v = GetAlias() - 1;
            if (v < 0) v = 0;
            _View.ISatPositionItemView_SetAliasValue(v);
        }

        /// <summary>
        /// Steps the alias up by one, capped at MaxValue: 98 becomes 99, 99 stays 99, and -1
        /// becomes 0.
        /// </summary>
        public void Right_Click(object sender, EventArgs e)
        {
            int v = GetAlias() + 1;
            if (v > MaxValue) v = MaxValue;
            _View.ISatPositionItemView_SetAliasValue(v);

        }


    }
}
namespace UIC.UIElementModels
{
    /// <summary>
    /// Status line that starts provider or guide-link updates and then shows their progress: error
    /// messages from TaskReportManager in error color, and "Completed" when a finish event arrives.
    /// The handlers are attached to the shared TaskReportManager._m and stay attached until
    /// OnDestroy removes them.
    /// </summary>
    public class StatusLineModel : UIElementBaseModel
    {
        ILabelView _View;
        bool _onErrorUsed;
        SimpleEventHandler _AfterUpdate;
        public StatusLineModel(BaseDlgPanel context, IGroup group)
            : base(context)
        {
            // The line starts hidden until the first message, and the panel creator is told that
            // the last control sits at the bottom.
            _View = UIElementModelsViewCreator.Factory.CreateStatusLineView(group, this);
            _View.SetVisible(false);
            context.Creator.bLastControlInBottom = true;
        }

        /// <summary>
        /// Removes the two named handlers, only if they were added, and the afterUpdate
        /// handler, if one is set.
        /// </summary>
        public void OnDestroy()
        {
            if (_onErrorUsed)
            {
                TaskReportManager._m.OnErrorEvent -= SetErrorText;
                TaskReportManager._m.OnFinishEvent -= _m_OnFinishEvent;
            }
            if (_AfterUpdate != null)
            {
                TaskReportManager._m.OnFinishEvent -= _m_OnFinishAfterUpdate;
                _AfterUpdate = null;
            }
        }

        /// <summary>
        /// The error and finish handlers are added only once per model, guarded by _onErrorUsed.
        /// The afterUpdate callback replaces any earlier one, and OnDestroy removes it.
        /// </summary>
        public void UpdateProvider(Provider prov, SimpleEventHandler afterUpdate = null)
        {
            // ScanOrUpdate fills this list with the tasks to run; they are handed to the task
            // manager only after the report handlers below are in place.
            List<Task> tasks = new List<Task>();
            prov.ScanOrUpdate(null, tasks, false);
            if (!_onErrorUsed)
            {
                TaskReportManager._m.OnErrorEvent += SetErrorText;
                TaskReportManager._m.OnFinishEvent += _m_OnFinishEvent;
            }
            // One named handler runs the latest afterUpdate callback, so it is subscribed once.
            if (afterUpdate != null)
            {
                if (_AfterUpdate == null) TaskReportManager._m.OnFinishEvent += _m_OnFinishAfterUpdate;
                _AfterUpdate = afterUpdate;
            }
            _onErrorUsed = true;
            TaskManager._m.AddTasks(tasks);
        }

        /// <summary>
        /// Asks the task manager for global guide links using the InConcrueDays interval mode. If
        /// no tasks come back, the text stays as it is and the error sound plays only when
        /// messagebeepIfNoEvents is true.
        /// </summary>
        public void UpdateGuideLinks(bool messagebeepIfNoEvents)
        {
            UpdateProviderRequestParams UpdateParams = new UpdateProviderRequestParams(new List<Task>(), Task.EForceMode.Auto);
            UpdateParams.IntervalMode = UpdateProviderRequestParams.EIntervalMode.InConcrueDays;
            TaskManager._m.GetGlobalGuideLinks(UpdateParams);
            // The subscription and the "Updating" text happen only when there is something to
            // queue, so a call that finds nothing leaves _onErrorUsed unchanged.
            if (UpdateParams.Result.Count > 0)
            {
                SetNormalText(g.GetString("Updating"));
                if (!_onErrorUsed)
                {
                    TaskReportManager._m.OnErrorEvent += SetErrorText;
                    TaskReportManager._m.OnFinishEvent += _m_OnFinishEvent;
                }
                _onErrorUsed = true;
                TaskManager._m.AddTasks(UpdateParams.Result);
            }
            else
            {
                if (messagebeepIfNoEvents) UiSounds.PlayError();
            }
        }

        /// <summary>
        /// Runs each time the report manager raises OnFinishEvent while subscribed; it does not
        /// check which tasks finished.
        /// </summary>
        void _m_OnFinishEvent()
        {
            SetNormalText(g.GetString("Completed"));
        }

        /// <summary>
        /// Calls whichever afterUpdate callback UpdateProvider stored last.
        /// </summary>
        void _m_OnFinishAfterUpdate()
        {
            if (_AfterUpdate != null) _AfterUpdate();
        }

        public void Hide()
        {
            _View.SetVisible(false);
        }
        /// <summary>
        /// Both text setters make the line visible, so any message shows a line hidden by Hide or
        /// by the constructor; the two differ only in the error color flag.
        /// </summary>
        public void SetNormalText(string t)
        {
            _View.SetVisible(true);
            _View.SetText(t);
            _View.SetErrorColor(false);
        }
        public void SetErrorText(string t)
        {
            _View.SetVisible(true);
            _View.SetText(t);
            _View.SetErrorColor(true);
        }
    }
}
namespace UIC.UIElementModels
{
    /// <summary>
    /// Base for text input models. Its virtual defaults describe a plain box: no combo box, caption
    /// not on top, no popup list and an empty value. Derived models override what they need.
    /// </summary>
    public abstract class TextBoxBaseModel : UIElementBaseModel
    {
        /// <summary>
        /// List of suggestions for the popup. TextBoxModel passes selected to the list dialog as
        /// the first highlighted entry; -1 means none.
        /// </summary>
        public abstract List<string> GetItemsList(out int selected);

        public TextBoxBaseModel(BaseDlgPanel context) : base(context)
        {




        }
        public virtual bool IsComboBoxNeeded()
        {
            return false;
        }

        public virtual bool IsCaptionOnTop()
        {
            return false;
        }

        public virtual void OnTextChanged()
        {

        }

        public virtual void OnShowPopupDialog()
        {
        }

        public virtual bool IsForceUseSelectedAfterGetItemsList()
        {
            return false;
        }
        public virtual string GetValueFromUI()
        {
            return "";
        }
        public virtual void SetMinWidthID(ESetMinWidthIDParam param)
        { }
    }

}
namespace UIC.UIElementModels
{
    /// <summary>
    /// Text box whose value is restored from and saved to the panel state under stateName.
    /// OnTextChanged raises the public TextChanged delegate.
    /// </summary>
    public class TextBoxModel : TextBoxBaseModel
    {
        public delegate void TextChangedEventHandler(TextBoxModel sender);
        protected ITextBoxBaseView _View;
        protected string _StateName;
        protected object _InitParam;
        public TextBoxModel.TextChangedEventHandler TextChanged;
        public TextBoxModel(BaseDlgPanel context, IGroup group, string caption, string defValue, string stateName, object initParam = null)
            : base(context)
        {
            _InitParam = initParam;
            _StateName = stateName;
            _View = UIElementModelsViewCreator.Factory.CreateTextBoxView(group, this);
            // Saved state takes the place of defValue whenever the panel has a State bundle.
            string s = context.State == null ? defValue : context.State.GetString(_StateName, defValue);
            _View.SetValue(s);
            _View.SetCaption(caption);
            SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
        }

        public void SetDoneAndNextEventFromKeyboard(SimpleEventHandler ev)
        {
            _View.ITextBox_SetDoneAndNextEventFromKeybaord(ev);
        }
        public void RequestFocus()
        {
            _View.ITextBox_RequestFocusInMainLayout();
        }

        public override void SetMinWidthID(ESetMinWidthIDParam param)
        {
            _View.SetMinWidthID(param);
        }

        public override void SetEnabled(bool en)
        {
            _View.SetEnabled(en);
        }

        public void EnabledChangedEvent()
        {
            _View.ITextBox_EnableChangedEvent();
        }
        public override void OnTextChanged()
        {
            if (TextChanged != null) TextChanged(this);
        }
        public override void OnSaveInstanceState(MyBundle state)
        {
            state.PutString(_StateName, GetValueFromUI());
        }
        public override string GetValueFromUI()
        {
            return _View.GetValue();
        }
        public override void SetVisible(bool v)
        {
            _View.SetVisible(v);
        }
        public void SetUIText(string v)
        {
            _View.SetValue(v);
        }

        public override List<string> GetItemsList(out int selected)
        {
            selected = -1;
            return new List<string>();
        }
        /// <summary>
        /// Shows GetItemsList as a pick list when it has entries, with selected as the first
        /// choice. With an empty list, as this class always returns, the editor gets focus
        /// directly.
        /// </summary>
        public override void OnShowPopupDialog()
        {
            int selected;
            List<String> items = GetItemsList(out selected);
            if (items.Count > 0)
            {
                PlatformDepended.API.PlatformDialogs.ShowCustomListDlg(items, selected, "",
                    delegate (int index)
                        {
                            String s = items[index];
                            // Entries are matched by text, so an item equal to the localized
                            // "Edit" opens the editor instead of becoming the value. Any other
                            // pick sets the value and moves focus back to the main layout.
                            if (s == g.GetString("Edit"))
                            {
                                _View.ITextBox_RequestFocusOnEditor();
                            }
                            else
                            {
                                _View.SetValue(s);
                                _View.ITextBox_RequestFocusInMainLayout();
                            }
                        }, true);
            }
            else
            {
                _View.ITextBox_RequestFocusOnEditor();
            }
        }


    }
}
namespace UIC.UIElementModels
{
    /// <summary>
    /// URL or path field with an action menu. The value can be typed, pasted from the clipboard,
    /// chosen from a history list, picked from a line of a text file, or taken from a chosen file,
    /// which is copied into the IPTV folder when it arrives as a stream. The value is restored from
    /// and saved to panel state under stateName.
    /// </summary>
    public class UrlPanelModel : UIElementBaseModel
    {
        /// <summary>
        /// Colon-separated extension lists; either one can be passed as fileExtsList, which goes to
        /// the Select file dialog.
        /// </summary>
        public const string EXTS_M3U_LISTS = "m3u:m3u8:xspf:json";
        public const string EXTS_GUIDE_LISTS = "xml:xmltv:zip:gz";

        public delegate void TextChangedEventHandler(UrlPanelModel sender, string text);

        public object Tag = null;

        string m_StateSaveName;
        List<string> _Cases;

        IOptionsUrlPanelView _View;
        EventHandler _AdditionItemClick;
        string _AdditionItemCaption = null;

        public bool bPossibleSelectFile;
        public string m_FileExtsList;

        public TextChangedEventHandler TextChanged;
        public ElmeVex.ExchangeHub.XmlTvSource _EpgAlias;

        public UrlPanelModel(BaseDlgPanel context, IGroup group, string caption, string value, string description,
            string stateName, List<string> casesOrNull, ElmeVex.ExchangeHub.XmlTvSource epgAlias = null, bool bPossibleSelectFile = false, string fileExtsList = "")
            : base(context)
        {
            _Cases = casesOrNull;
            _EpgAlias = epgAlias;
            m_FileExtsList = fileExtsList;

            _View = UIElementModelsViewCreator.Factory.CreateUrlPanelView(group, this);
            m_StateSaveName = stateName;
            // When saved state exists, the stored value is read with an empty default, so value is
            // not used even if the state has no entry.
            _View.IOptionsUrlPanelView_SetValue(context.State == null ? value : context.State.GetString(m_StateSaveName, ""));
            _View.IOptionsUrlPanelView_SetCaption(caption);
            _View.IOptionsUrlPanelView_SetDescription(description);

            this.bPossibleSelectFile = bPossibleSelectFile;

        }
        /// <summary>
        /// Returns the list given at construction, which is null when none was given.
        /// </summary>
        public List<string> GetHistory()
        {
            return _Cases;
        }
        public void AddAdditionItem(string cap, EventHandler ev)
        {
            _AdditionItemCaption = cap;
            _AdditionItemClick = ev;
        }
        /// <summary>
        /// The menu order is fixed: Edit when needEdit is true; From clipboard; Select file when
        /// external files can be opened and file selection is allowed; From text file on non-Win
        /// platforms that can open external files; and last the extra item from AddAdditionItem.
        /// </summary>
        public List<string> GetActionMenu(bool needEdit)
        {
            List<string> items = new List<string>();
            if (needEdit) items.Add(g.GetString("Edit"));
            items.Add(g.GetString("From clipboard"));
            if (GlobalUI.bPossibleOpenExternalFile && bPossibleSelectFile)
            {
                items.Add(g.GetString("Select file"));
            }
            if (ci.CpcPlatform != ECpcPlatform.Win && GlobalUI.bPossibleOpenExternalFile)
            {
                items.Add(g.GetString("From text file"));
            }
            if (_AdditionItemCaption != null) items.Add(_AdditionItemCaption);
            return items;

        }
        /// <summary>
        /// Shows the virtual keyboard for the editor only when it is not already showing.
        /// </summary>
        public void TextEditorTap()
        {
            if (!VirtKeyboard.IsVisible())
            {
                VirtKeyboard.ShowKeyboard(_View.IOptionsUrlPanelView_GetEditorObjectForVirtKeyboard());
            }
        }
        /// <summary>
        /// Opens the action menu with Edit only while the virtual keyboard is hidden, so a click
        /// during typing does nothing here.
        /// </summary>
        public void OnMainPanelClick()
        {
            if (!VirtKeyboard.IsVisible())
            {
                OptionsUrlPanel_Click(true);
            }
        }

        /// <summary>
        /// History entries follow the actions, and firstUrl marks where they start. With three
        /// actions and two history URLs, picks 3 and 4 set the value directly and picks 0 to 2 run
        /// DoMenuAction. With no history, firstUrl stays -1 and every pick is treated as an action.
        /// </summary>
        public void OptionsUrlPanel_Click(bool needEdit)
        {
            List<string> items = GetActionMenu(needEdit);
            int firstUrl = -1;
            if (_Cases != null && _Cases.Count > 0)
            {
                firstUrl = items.Count;
                items.AddRange(_Cases);
            }

            PlatformDepended.API.PlatformDialogs.ShowCustomListDlg(items, -1, null, delegate (int selected)
            {
                if (firstUrl >= 0 && selected >= firstUrl)
                {
                    _View.IOptionsUrlPanelView_SetValue(items[selected]);
                }
                else
                {
                    string si = items[selected];
                    DoMenuAction(si);
                }
            }, true);


        }

        /// <summary>
        /// Picks a branch by comparing against the localized captions in a fixed order, so an extra
        /// item whose caption equals a built-in one runs the built-in branch.
        /// </summary>
        public void DoMenuAction(string cap)
        {
            if (cap == g.GetString("Edit")) _View.IOptionsUrlPanelView_DoEnterText();
            else if (cap == g.GetString("From clipboard"))
            {
                // An empty or missing clipboard line keeps the current value and plays the error
                // sound.
                string s = Clipboard.GetClipboardLine();
                if (!string.IsNullOrEmpty(s))
                {
                    _View.IOptionsUrlPanelView_SetValue(s);
                }
                else
                {
                    UiSounds.PlayError();
                }
            }
            else if (cap == g.GetString("From text file"))
            {
                // Reads the dialog's stream if there is one, and otherwise opens the file by name.
                // Read exceptions are caught, so any failure, like an empty file, ends in the
                // single "Some file error" message.
                PlatformDialogs.OpenFileDialog(Options.LastTextFileForSource, "*.txt", "", delegate (string newFN, System.IO.Stream streamOrNull, string fileCaption)
                        {
                            string[] lines = null;
                            try
                            {
                                if (streamOrNull != null)
                                {
                                    try
                                    { lines = Tools.MyFileFunctions.ReadAllLines(streamOrNull); }
                                    catch
                                    {

                                    }
                                }
                                else
                                {
                                    NoPCL.PclFile pf = NoPCL.API.Owner.File_FromUri(newFN);
                                    if (pf.IsExists()) lines = pf.ReadAllLines(null);
                                }

                                if (streamOrNull != null) streamOrNull.Dispose();
                            }
                            catch
                            {

                            }
                            if (lines == null || lines.Length == 0) MessageBox.ShowErrorMessageBox(g.GetString("Some file error"), _Context.OwnerAppWindow);
                            else
                            {
                                // Only a successful read is remembered as the next starting file,
                                // and each line then becomes a choice in a second list that sets
                                // the value.
                                Options.LastTextFileForSource = newFN;
                                List<string> items = new List<string>();
                                items.AddRange(lines);

                                PlatformDialogs.ShowCustomListDlg(items, -1, null, delegate (int selLine)
                                {
                                    _View.IOptionsUrlPanelView_SetValue(items[selLine]);
                                }, false);

                            }
                        }, true);
            }
            else if (cap == g.GetString("Select file"))
            {
                // The current value is the dialog's starting path unless it is a strict URL, in
                // which case the dialog starts empty.
                string fName = _View.IOptionsUrlPanelView_GetValue();
                if (Tools.MyUrl.IsUrlStrict(fName)) fName = "";
                PlatformDialogs.OpenFileDialog(fName, "*.m3u", m_FileExtsList, OnReceiveM3uFileName, false);
            }
            else if (cap == _AdditionItemCaption)
            {
                if (_AdditionItemClick != null) _AdditionItemClick(this, null);
            }
        }

        /// <summary>
        /// A file that arrives as a stream is copied into the IPTV transponder folder as "local_"
        /// plus its caption, with ".m3u" added unless the name already ends in .m3u or .m3u8. For
        /// example, caption "tv.txt" gives "local_tv.txt.m3u" and "a.m3u8" gives "local_a.m3u8".
        /// The stored path then becomes the value; if the copy throws, the name received from the
        /// dialog is used.
        /// </summary>
        private void OnReceiveM3uFileName(string newFN, System.IO.Stream streamOrNull, string fileCaption)
        {
            if (streamOrNull != null)
            {
                try
                {
                    PclFolder dir = Providers.Satellite.TranspondersBase.MuxTablesManager._m.GetTranspondersPath2(BaseTypes.ETunerTypes.IPTV, true);
                    string fName = "local";
                    if (!string.IsNullOrEmpty(fName)) fName = fName + "_" + fileCaption;
                    string ext = System.IO.Path.GetExtension(fName);
                    if (ext != ".m3u" && ext != ".m3u8") fName += ".m3u";
                    PclFile pm3u = dir.OpenFileInfo(fName);
                    Tools.MyFileFunctions.StreamToFile(streamOrNull, pm3u.GetLongFileName());
                    newFN = pm3u.GetLongFileName();
                    if (streamOrNull != null) streamOrNull.Dispose();

                }
                catch
                {

                }
            }
            _View.IOptionsUrlPanelView_SetValue(newFN);
        }
        /// <summary>
        /// Called with the new text and raises TextChanged when a handler is set.
        /// </summary>
        public void OnTextChange(string s)
        {
            if (TextChanged != null) TextChanged(this, s);
        }
        public override void OnSkinChanged()
        {
            _View.OnSkinChanged();
        }
        public override void OnChangeLocalization()
        {
        }
        public void Enable(bool en)
        {
            _View.IOptionsUrlPanelView_SetEnabled(en);
        }

        public void SetUIValue(string s)
        {
            _View.IOptionsUrlPanelView_SetValue(s);
        }
        public override void OnSaveInstanceState(MyBundle state)
        {
            state.PutString(m_StateSaveName, GetValueFromUI());
        }

        public string GetValueFromUI()
        {
            return _View.IOptionsUrlPanelView_GetValue();
        }

        public string GetEpgAliasValueOrNull()
        {
            return _View.IOptionsUrlPanelView_GetEpgAliasValueOrNull();
        }

        public void SetMinWidthID(ESetMinWidthIDParam param)
        {
            _View.IOptionsUrlPanelView_SetMinWidthID(param);
        }
    }
}
namespace UIC.UIElementModels
{
    /// <summary>
    /// List of VOD nodes shown by the view; selection is passed to the owner given at construction.
    /// ApplyList uses the channel now playing to decide which item starts selected.
    /// </summary>
    public class VodCollectionModel : UIElementBaseModel
    {
        /// <summary>
        /// Intermedia owner for global program objects
        /// </summary>
        public IVodFilmsCollectionViewOwner _Owner;
        private IVodCollectionModelView _View;

        public VodCollectionModel(BaseDlgPanel context, IGroup group, IVodFilmsCollectionViewOwner own)
            : base(context)
        {
            _View = UIElementModelsViewCreator.Factory.CreateVodCollectionModelView(this, group);
            _Owner = own;
        }
        public void AfterInitPanel()
        {
            _View.IVodCollectionModelView_AfterInitPanel();
        }
        public void BeforeDestroy()
        {
            _View.IVodCollectionModelView_BeforeDestroy();

        }



        public void IVodCollectionModelView_BeforeRequest(bool beforeNewChannels)
        {
            _View.IVodCollectionModelView_BeforeRequest(beforeNewChannels);
        }

        /// <summary>
        /// The starting index defaults to 0. It comes from FindNodeByID only when current playback
        /// has a VOD node and its channel's device ID matches the current VOD source device, so a
        /// list from another source starts at the first item.
        /// </summary>
        public void ApplyList(VOD.FilmsReceiverParams.EListStep step, bool IsFirst, List<VOD.VodNode> list)
        {
            int iSelected = 0;
            CPC.Engines.SetChannelParams ss = CPC.Engines.CurrentChannelStore.CurrentPlaybackChannelParams;
            if (ss != null && ss.VodNode != null)
            {
                BaseTypes.Channel ch = ss.Channel;
                if (ch != null)
                {
                    BaseTypes.DeviceID did = VOD.VodProcessor.CurrentSourceDeviceID;
                    if (did.All == ch.m_ID.m_DevID.All)
                    {
                        iSelected = VOD.VodNodesList.FindNodeByID(ref list, ss.VodNode, false);

                    }
                }
            }
            _View.IVodCollectionModelView_ApplyList(IsFirst, list, iSelected);
        }

        public int IVodCollectionModelView_GetCount()
        {
            return _View.IVodCollectionModelView_GetCount();
        }

        public void IVodCollectionModelView_SetFocusItem(int index)
        {
            _View.IVodCollectionModelView_SetFocusItem(index);
        }

        public int IVodCollectionModelView_GetFocusIndex()
        {
            return _View.IVodCollectionModelView_GetFocusIndex();
        }

        public void IVodCollectionModelView_RequestFucus()
        {
            _View.IVodCollectionModelView_RequestFucus();
        }

        public VOD.VodNode IVodCollectionModelView_GetItem(int index)
        {
            return _View.IVodCollectionModelView_GetItem(index);
        }



        public void OnSelectNode(VOD.VodNode node)
        {
            _Owner.IVodFilmsCollectionViewOwner_OnSelect(node);
        }

        /// <summary>
        /// Callbacks to the object that owns the collection: a click with an isSame flag, a lock
        /// press and a selection.
        /// </summary>
        public interface IVodFilmsCollectionViewOwner
        {
            void IVodFilmsCollectionViewOwner_OnClick(VOD.VodNode item, bool isSame);
            void IVodFilmsCollectionViewOwner_OnLockPress(VOD.VodNode item);
            void IVodFilmsCollectionViewOwner_OnSelect(VOD.VodNode item);
        }


    }
}
namespace UIC.UIElementModels
{
    /// <summary>
    /// Common base for the models. It registers each element with its panel and supplies empty
    /// defaults for the lifecycle calls, with OnOK reporting NoChanged.
    /// </summary>
    public class UIElementBaseModel
    {
        protected BaseDlgPanel _Context;
        /// <summary>
        /// Reads through _Context, so it needs a non-null context even though the constructor
        /// accepts null.
        /// </summary>
        public virtual AppWindow OwnerAppWindow
        {
            get { return _Context.OwnerAppWindow; }
        }
        public UIElementBaseModel(BaseDlgPanel context)
        {
            // A null context is allowed and just skips registration; otherwise each construction
            // appends the model to the panel's List once.
            if (context != null)
                context.List.Add(this);
            _Context = context;
        }
        public virtual void OnChangeLocalization()
        {
        }
        public virtual void OnSkinChanged()
        {
        }
        public virtual void OnSaveInstanceState(MyBundle state)
        {
        }
        public virtual EApplyDialogResult OnOK()
        {
            return EApplyDialogResult.NoChanged;
        }

        public virtual void OnCancel()
        {
        }
        public virtual void SetVisible(bool v)
        {
        }

        public virtual void SetEnabled(bool en)
        {
        }
    }
}
namespace UIC.UIElementModels
{
    /// <summary>
    /// Key-value store for saved panel state. This base class keeps nothing: every Put is discarded
    /// and every Get returns the default passed in, unless a derived class overrides them.
    /// </summary>
    public class MyBundle
    {
        public virtual void PutString(string name, string value)
        {

        }
        public virtual string GetString(string name, string defValue)
        {
            return defValue;
        }
        public virtual void PutBoolean(string name, bool value)
        {
        }

        public virtual bool GetBoolean(string name, bool defValue)
        {
            return defValue;
        }
        public virtual void PutInt(string name, int value)
        {

        }
        public virtual int GetInt(string name, int defValue)
        {
            return defValue;
        }

    }
}
