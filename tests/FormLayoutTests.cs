using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ElmeVex;
using Xunit;

namespace ElmeVexTests
{
	/// <summary>
	/// Forms whose designer code takes its layout from the form's .resx: the controls get their
	/// places and captions when the form is made the way the program makes it.
	/// </summary>
	public class FormLayoutTests
	{
		static T Field<T>(object o, string name)
		{
			return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		/// <summary>Each control has a size, lies inside its parent's client area and overlaps none of the others.</summary>
		static void AssertLaidOut(Control parent, IList<Control> controls)
		{
			parent.PerformLayout();
			foreach (Control c in controls)
			{
				Assert.True(c.Width > 0 && c.Height > 0, c.Name + " has no size");
				Assert.True(parent.ClientRectangle.Contains(c.Bounds), c.Name + " " + c.Bounds + " is outside " + parent.Name + " " + parent.ClientRectangle);
				foreach (Control other in controls.Where(o => o != c))
					Assert.False(c.Bounds.IntersectsWith(other.Bounds), c.Name + " overlaps " + other.Name);
			}
		}

		// TB EPG / Service→Guide: NotModalForms.Epg makes the guide window; the guide place, the
		// button column and the status bar share the window, the buttons stand apart with captions.
		[Fact]
		public void The_guide_window_lays_out_its_guide_place_buttons_and_status_bar()
		{
			MethodInfo create = typeof(NotModalFormBase).GetMethod("CreateForm", BindingFlags.NonPublic | BindingFlags.Instance);
			using (var f = (EpgForm)create.Invoke(NotModalForms.Epg, null))
			{
				var place = Field<Panel>(f, "EpgPlacePanel1");
				var buttons = Field<GroupBox>(f, "buttonGroupBox");
				AssertLaidOut(f, new Control[] { place, buttons, Field<StatusStrip>(f, "statusBar") });
				Assert.True(place.Width > buttons.Width && place.Height > f.ClientSize.Height / 2, "the guide place is not the main part: " + place.Bounds);
				List<Control> inside = buttons.Controls.Cast<Control>().ToList();
				Assert.Equal(11, inside.Count);
				AssertLaidOut(buttons, inside);
				Assert.All(inside, b => Assert.False(string.IsNullOrEmpty(b.Text), b.Name + " has no caption"));
			}
		}

		// The guide window's Find button makes the find dialog: text box and case box in the
		// group, OK and Cancel below it.
		[Fact]
		public void The_guide_windows_find_dialog_lays_out_its_box_and_buttons()
		{
			using (var d = new FindDialog())
			{
				var group = Field<GroupBox>(d, "groupBox1");
				AssertLaidOut(d, new Control[] { group, Field<Button>(d, "okButton"), Field<Button>(d, "cancelButton") });
				AssertLaidOut(group, new Control[] { Field<TextBox>(d, "findTextBox"), Field<CheckBox>(d, "ignoreCaseBox") });
				Assert.All(new Control[] { Field<Button>(d, "okButton"), Field<Button>(d, "cancelButton"), Field<CheckBox>(d, "ignoreCaseBox") },
					c => Assert.False(string.IsNullOrEmpty(c.Text), c.Name + " has no caption"));
			}
		}
	}
}
