/*
 * Holds the static Factory that models use to create platform views. Each instance carries one
 * panel's context: root group, dialog buttons control and owner API. Two static helpers turn named
 * width IDs into sizes from Dimentions and shrink or widen a control width for a given panel
 * width.
 */
using System;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.Helpers;

namespace UIC.UIElementModels
{
	public class UIElementModelsViewCreator
	{
		/// <summary>
		/// Static and shared. It must be set before any model creates its view.
		/// </summary>
		public static IUIElementsFactory Factory;
		public ILeftMenuPageOwnerApi LeftMenuPageOwnerApi;
		public IButtonsControl ButtonsControl = null;
		public IGroup RootGroup = null;
		public bool bLastControlInBottom = false;

		public UIElementModelsViewCreator(IGroup parent, IButtonsControl btn, ILeftMenuPageOwnerApi own)
		{
			LeftMenuPageOwnerApi = own;
			ButtonsControl = btn;
			RootGroup = parent;
		}

		public static double MinWidthIDParam2Dimen(AppWindow w, ESetMinWidthIDParam p)
		{
			switch (p)
			{
				case ESetMinWidthIDParam.TextBoxExtraLongWidth:
					return Dimentions.TextBoxExtraLongWidth;
				case ESetMinWidthIDParam.TextBoxLongWidth:
					return Dimentions.TextBoxLongWidth;
				case ESetMinWidthIDParam.TextBoxShortWidth:
					return Dimentions.TextBoxShortWidth;
				case ESetMinWidthIDParam.TextBoxWidth:
					return Dimentions.TextBoxWidth;
				case ESetMinWidthIDParam.TextBox2ShortNumber:
					return Dimentions.TextBox2NumberWidth;
				case ESetMinWidthIDParam.TextBoxWidthPlusPswImage2:
					return Dimentions.TextBoxWidth + Dimentions.PasswordVisibleImageWidth;
				case ESetMinWidthIDParam.TextBoxWidthMinusPswImage:
					return Dimentions.TextBoxWidth - Dimentions.PasswordVisibleImageWidth;
				case ESetMinWidthIDParam.TextBox2NumberWidthPlus2MenuCaptionButtonWidth:
					return Dimentions.TextBox2NumberWidth + 2 * Dimentions.MenuCaptionButtonWidth;
				case ESetMinWidthIDParam.TextBoxWidthMinus2MenuCaptionButtonWidth:
					return Dimentions.TextBoxWidth - 2 * Dimentions.MenuCaptionButtonWidth;
				case ESetMinWidthIDParam.Screen08:
					// Takes 80% of the screen width, capped at twice the long text-box width and
					// truncated to a whole number. For example, a 1000-wide screen gives 800
					// unless twice the long width is smaller.
					return (int)Math.Min(w.DisplayState.ScreenWidthDip * 0.8f, Dimentions.TextBoxLongWidth * 2);
				default:
					// Unlisted IDs give 0.
					return 0;
			}
		}

		public static double UpdateWidthForLargePanel(double oldValue, double panelWidth)
		{
			// Short widths stay as they are. Anything above 60% of the panel is capped to that. A
			// narrow panel keeps the value, a medium panel raises it to at least a third of the
			// panel, and a wide panel (at least twice the long width) gets half the panel.
			if (oldValue <= Dimentions.TextBoxShortWidth) return oldValue;
			if (oldValue > panelWidth * 0.6) return panelWidth * 0.6;
			if (panelWidth < Dimentions.TextBoxLongWidth) return oldValue;
			if (panelWidth < Dimentions.TextBoxLongWidth * 2) return Math.Max(oldValue, panelWidth / 3);
			return panelWidth / 2;
		}

		public interface IButtonsControl
		{
			void SetButtonVisible(ELeftSideDialogButton btn, bool visible);
			void SetButtonText(ELeftSideDialogButton btn, string text);
		}

		public interface ILeftMenuPageOwnerApi
		{
			void ILeftMenuPageOwnerApi_SetFocus(int index);
			void ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
			void ILeftMenuPageOwnerApi_AddButtonsTo(BaseDlgPanel context, IGroup panel);
			IntPtr GetParentWndForDialog();
		}
	}
}
