// Stand-in for the kiosk framework's settings dialogs: one editor per named property, kept on OK.
using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Teltevex.Client
{
	public class SettingsForm : Form
	{
		ArrayList MyRows = new ArrayList();
		int MyTop = 10;

		class Row
		{
			public object Target;
			public PropertyInfo Property;
			public Control Editor;
		}

		public SettingsForm(string Title)
		{
			Text = Title;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			AutoScroll = true;
		}

		/// <summary>
		/// Target is a type for a static property, or an object for one of its own. Bool, int,
		/// double, string and Color properties are edited.
		/// </summary>
		public void AddSetting(object Target, string Name, string Label)
		{
			Type T = (Target is Type) ? (Type)Target : Target.GetType();
			Row R = new Row();
			R.Target = (Target is Type) ? null : Target;
			R.Property = T.GetProperty(Name, BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance);
			object Value = R.Property.GetValue(R.Target, null);
			if (Value is bool)
			{
				R.Editor = new CheckBox() { Checked = (bool)Value };
			}
			else if (Value is Color)
			{
				R.Editor = new System.Windows.Forms.Button() { BackColor = (Color)Value };
				R.Editor.Click += new EventHandler(Colour_Click);
			}
			else
			{
				R.Editor = new TextBox() { Text = Convert.ToString(Value) };
			}
			Label L = new Label() { Text = Label, Bounds = new Rectangle(10, MyTop + 3, 260, 24) };
			R.Editor.Bounds = new Rectangle(280, MyTop, 260, 26);
			Controls.Add(L);
			Controls.Add(R.Editor);
			MyRows.Add(R);
			MyTop += 32;
		}

		void Colour_Click(object Sender, EventArgs e)
		{
			using (ColorDialog Dialog = new ColorDialog())
			{
				Dialog.Color = ((Control)Sender).BackColor;
				if (Dialog.ShowDialog(this) == DialogResult.OK) ((Control)Sender).BackColor = Dialog.Color;
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			System.Windows.Forms.Button OK = new System.Windows.Forms.Button() { Text = Language.Get("OK"), Bounds = new Rectangle(360, MyTop + 10, 85, 30), DialogResult = DialogResult.OK };
			System.Windows.Forms.Button Cancel = new System.Windows.Forms.Button() { Text = Language.Get("Cancel"), Bounds = new Rectangle(455, MyTop + 10, 85, 30), DialogResult = DialogResult.Cancel };
			Controls.Add(OK);
			Controls.Add(Cancel);
			AcceptButton = OK;
			CancelButton = Cancel;
			ClientSize = new Size(560, Math.Min(MyTop + 50, 700));
			base.OnLoad(e);
		}

		/// <summary>
		/// Only values that changed are written, so each setter runs for a real change.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			if (DialogResult == DialogResult.OK)
			{
				foreach (Row R in MyRows)
				{
					object Old = R.Property.GetValue(R.Target, null);
					object New = Old;
					if (R.Editor is CheckBox) New = ((CheckBox)R.Editor).Checked;
					else if (Old is Color) New = R.Editor.BackColor;
					else
					{
						// A value that does not read as the setting's type, or is too large for it, leaves
						// the setting as it was.
						try { New = Convert.ChangeType(R.Editor.Text, R.Property.PropertyType); }
						catch (Exception) { }
					}
					if (!New.Equals(Old)) R.Property.SetValue(R.Target, New, null);
				}
			}
			base.OnClosed(e);
		}
	}
}
