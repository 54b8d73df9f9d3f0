// Stand-in for the kiosk framework's main window: borderless and full screen on one display, with
// a centred overlay (the ghost), the operator PIN pad and the operator menu's common entries.
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Teltevex.Client.TouchGUI;

namespace Teltevex.Client
{
	public class FullForm : Form
	{
		bool MyHideCursor;
		bool MyCursorShown = true;
		Control MyGhost;
		LoginMenu MyPinPad = new LoginMenu();
		ArrayList MyTaps = new ArrayList();
		static Cursor MyBlank = Blank();

		public FullForm(string Title, Icon NewIcon, bool HideCursor, Display NewDisplay)
		{
			Text = Title;
			Icon = NewIcon;
			MyHideCursor = HideCursor;
			FormBorderStyle = FormBorderStyle.None;
			StartPosition = FormStartPosition.Manual;
			Bounds = NewDisplay.Bounds;
			MyPinPad.OnPin += new SimpleEventHandler(MyPinPad_OnPin);
			UpdateCursor();
		}

		/// <summary>
		/// Shows the control over every screen, centred and moved down by YOffset.
		/// </summary>
		public void ShowGhost(Control Ghost, int YOffset)
		{
			HideGhost();
			MyGhost = Ghost;
			Ghost.Bounds = new Rectangle(ClientSize.Width / 4, ClientSize.Height / 4 + YOffset, ClientSize.Width / 2, ClientSize.Height / 2);
			Controls.Add(Ghost);
			Ghost.Visible = true;
			Ghost.BringToFront();
		}

		public void ShowGhost(Control Ghost)
		{
			ShowGhost(Ghost, 0);
		}

		public void HideGhost()
		{
			if (MyGhost != null)
			{
				Controls.Remove(MyGhost);
				MyGhost = null;
			}
		}

		public void ShowCursor(bool Show)
		{
			if (Show && !MyCursorShown) Cursor.Show();
			if (!Show && MyCursorShown) Cursor.Hide();
			MyCursorShown = Show;
			// Cursor.Hide does nothing under Mono/X11, so the form also takes a blank pointer.
			Cursor = Show ? Cursors.Default : MyBlank;
		}

		/// <summary>
		/// A 32x32 one-bit .cur file whose mask is all transparent.
		/// </summary>
		static Cursor Blank()
		{
			byte[] Data = new byte[326];
			new byte[] { 0, 0, 2, 0, 1, 0, 32, 32, 2, 0, 0, 0, 0, 0, 48, 1, 0, 0, 22, 0, 0, 0, 40, 0, 0, 0, 32, 0, 0, 0, 64, 0, 0, 0, 1, 0, 1 }.CopyTo(Data, 0);
			for (int i = 198; i < Data.Length; i++) Data[i] = 255;
			return new Cursor(new MemoryStream(Data));
		}

		/// <summary>
		/// Puts the pointer back as the form was made: hidden on a touch kiosk.
		/// </summary>
		public void UpdateCursor()
		{
			ShowCursor(!MyHideCursor);
		}

		public virtual void OnCorrectPin()
		{
			HideGhost();
		}

		void MyPinPad_OnPin(object Sender)
		{
			bool Correct = MyPinPad.Pin == AppSettings.OperatorPin;
			MyPinPad.Pin = "";
			HideGhost();
			if (Correct) OnCorrectPin();
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			e.Control.MouseDown += new MouseEventHandler(Child_MouseDown);
			base.OnControlAdded(e);
		}

		protected override void OnControlRemoved(ControlEventArgs e)
		{
			e.Control.MouseDown -= new MouseEventHandler(Child_MouseDown);
			base.OnControlRemoved(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			Child_MouseDown(this, e);
			base.OnMouseDown(e);
		}

		/// <summary>
		/// Three taps within two seconds in the strip (a tenth of the screen) at the top, where
		/// AppSettings.PinpadPosition puts it, open the operator PIN pad.
		/// </summary>
		void Child_MouseDown(object Sender, MouseEventArgs e)
		{
			Point P = PointToClient(((Control)Sender).PointToScreen(e.Location));
			bool InStrip = P.Y < ClientSize.Height / 10;
			if (!InStrip || MyGhost == MyPinPad)
			{
				MyTaps.Clear();
				return;
			}
			MyTaps.Add(DateTime.Now);
			if (MyTaps.Count > 3) MyTaps.RemoveAt(0);
			if (MyTaps.Count == 3 && (DateTime.Now - (DateTime)MyTaps[0]).TotalSeconds < 2)
			{
				MyTaps.Clear();
				MyPinPad.Text = Language.Get("OperatorPin");
				ShowGhost(MyPinPad);
			}
		}

		/// <summary>
		/// A dialog over the named static settings of Owner, with the cursor shown while it is open.
		/// </summary>
		void ShowSettings(string Title, Type Owner, params string[] Names)
		{
			using (SettingsForm Settings = new SettingsForm(Title))
			{
				foreach (string Name in Names)
				{
					Settings.AddSetting(Owner, Name, Language.Get("Setting" + Name));
				}
				ShowCursor(true);
				Settings.ShowDialog(this);
				UpdateCursor();
			}
		}

		/// <summary>
		/// The entries every kiosk has; a program's own entries are handled by its override.
		/// </summary>
		public virtual void OnMenuPress(object Sender, EventArgs e)
		{
			string Entry = ((MenuItem)Sender).Text;
			switch (Entry)
			{
				case "Quit":
					Close();
					break;
				case "Preferences":
					ShowSettings(Entry, typeof(AppSettings), "Timeout", "TouchKeyboard", "MenuLock", "ConfirmExit", "OperatorPin");
					break;
				case "Styles":
					ShowSettings(Entry, typeof(Style), "BackgroundColor", "MenuColor", "HighlightColor", "TextColor", "SymbolColor");
					break;
				case "About":
				case "Help":
				case "License":
				case "Check For Updates":
					ShowMessage(Entry, Language.Get("Menu" + Entry.Replace(" ", ""), AppSettings.AppName));
					break;
				default:
					if (Entry.EndsWith(".com")) ShowMessage(Entry, Language.Get("MenuWebsite", Entry));
					break;
			}
		}

		void ShowMessage(string Title, string Text)
		{
			ShowCursor(true);
			MessageBox.Show(this, Text, Title);
			UpdateCursor();
		}
	}
}
