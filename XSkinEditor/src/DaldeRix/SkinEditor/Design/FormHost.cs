using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DaldeRix.Skins;

namespace DaldeRix.SkinEditor.Design
{
	/// <summary>
	/// Shows one skin form of the application inside the editor, in design mode: a click on a
	/// control selects the nearest skinned component, which a red frame then marks.
	/// </summary>
	public class FormHost : Panel
	{
		const int FrameWidth = 2;

		SkinForm _form;
		Component _selected;
		Panel _frame;

		public event EventHandler SelectionChanged;

		public FormHost(SkinForm form)
		{
			_form = form;
			this.AutoScroll = true;
			this.Dock = DockStyle.Fill;

			// A top-level form cannot have a parent, so TopLevel is cleared first.
			_form.TopLevel = false;
			_form.Location = new Point(0, 0);
			this.Controls.Add(_form);
			HookMouse(_form);
			_form.ControlAdded += Form_ControlAdded;
			_form.Show();
		}

		public SkinForm Form
		{
			get {
				return _form;
			}
		}

		/// <summary>
		/// Setting it marks a control with the frame; components that are no controls (menu
		/// items, context menus) are selected without a frame.
		/// </summary>
		public Component SelectedComponent
		{
			get {
				return _selected;
			}
			set {
				if (_selected == value) {
					return;
				}
				_selected = value;
				ShowFrame (value as Control);
				if (SelectionChanged != null) {
					SelectionChanged (this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// The form and every skinned component inside it, parents before their children.
		/// </summary>
		public Component[] GetSkinComponents()
		{
			List<Component> list = new List<Component> ();
			AddSkinComponents (_form, list);
			return list.ToArray ();
		}

		static void AddSkinComponents(Component component, List<Component> list)
		{
			// A component reached twice (a context menu shared by two controls) is listed once.
			if (list.Contains (component)) {
				return;
			}
			list.Add (component);
			ISkinComponent skinComponent = component as ISkinComponent;
			if (skinComponent != null) {
				foreach (Component child in skinComponent.GetSkinComponents ()) {
					AddSkinComponents (child, list);
				}
			}
		}

		void HookMouse(Control control, bool hook = true)
		{
			control.MouseDown -= Control_MouseDown;
			if (hook) {
				control.MouseDown += Control_MouseDown;
			}
			foreach (Control child in control.Controls) {
				HookMouse (child, hook);
			}
		}

		void ShowFrame(Control control)
		{
			if (control == null || control == _form || !_form.Contains (control)) {
				if (_frame != null) {
					_frame.Parent = null;
				}
				return;
			}

			if (_frame == null) {
				_frame = new Panel ();
				_frame.BackColor = Color.Red;
			}

			// The frame is a child of the form so it shows above the control wherever that is
			// nested; only a border of FrameWidth pixels is left in its region.
			_frame.Parent = _form;
			_frame.Bounds = _form.RectangleToClient (control.RectangleToScreen (control.ClientRectangle));
			Region region = new Region (Rectangle.Empty);
			region.Union (new Rectangle (0, 0, _frame.Width, FrameWidth));
			region.Union (new Rectangle (0, 0, FrameWidth, _frame.Height));
			region.Union (new Rectangle (0, _frame.Height - FrameWidth, _frame.Width, FrameWidth));
			region.Union (new Rectangle (_frame.Width - FrameWidth, 0, FrameWidth, _frame.Height));
			_frame.Region = region;
			_frame.BringToFront ();
		}

		void Control_MouseDown(object sender, MouseEventArgs e)
		{
			// Plain containers are passed over up to the skinned control holding them.
			Control control = (Control)sender;
			while (control != _form && !(control is ISkinObject)) {
				control = control.Parent;
			}
			SelectedComponent = control;
		}

		void Form_ControlAdded(object sender, ControlEventArgs e)
		{
			if (e.Control != _frame) {
				HookMouse (e.Control);
			}
		}

		protected override void Dispose(bool disposing)
		{
			// The form belongs to the application info and outlives the host.
			if (disposing) {
				_form.ControlAdded -= Form_ControlAdded;
				HookMouse (_form, false);
				if (_frame != null) {
					_frame.Parent = null;
					_frame.Dispose ();
				}
				this.Controls.Remove (_form);
			}
			base.Dispose (disposing);
		}
	}
}
