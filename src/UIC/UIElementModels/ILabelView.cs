/*
 * Text label view with visibility, an error color, click handlers added as Actions, and margins on
 * four sides.
 */
using System;

namespace UIC.UIElementModels
{
	public interface ILabelView
	{
		void SetText(string s);
		void SetVisible(bool v);
		bool IsVisible();
		object GetView();
		void SetErrorColor(bool er);
		void AddOnClick(Action ev);
		void SetMargin(double left, double top, double right, double bottom);
	}
}
