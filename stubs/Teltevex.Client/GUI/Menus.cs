// Stand-in for the kiosk framework's menu entries: an icon, the text and the shortcut text.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Teltevex.Client.GUI.Menus
{
	public class MenuItemPlus : MenuItem
	{
		internal Image Picture;
		string MyShortcutText;

		public MenuItemPlus(string Text, Image Picture, EventHandler Click) : this(Text, Picture, Click, Shortcut.None, "")
		{
		}

		public MenuItemPlus(string Text, Image Picture, EventHandler Click, Shortcut NewShortcut, string ShortcutText) : base(Text, Click, NewShortcut)
		{
			this.Picture = Picture;
			MyShortcutText = ShortcutText;
			OwnerDraw = true;
		}

		protected override void OnMeasureItem(MeasureItemEventArgs e)
		{
			e.ItemHeight = 26;
			e.ItemWidth = (int)e.Graphics.MeasureString(Text + "      " + MyShortcutText, SystemInformation.MenuFont).Width + 40;
		}

		/// <summary>
		/// A checked entry shows a tick in place of its icon; an entry with a submenu shows an arrow.
		/// </summary>
		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			bool Selected = (e.State & DrawItemState.Selected) != 0;
			e.Graphics.FillRectangle(Selected ? SystemBrushes.Highlight : SystemBrushes.Menu, e.Bounds);
			Brush Ink = Selected ? SystemBrushes.HighlightText : SystemBrushes.MenuText;
			Rectangle Icon = new Rectangle(e.Bounds.Left + 4, e.Bounds.Top + 4, e.Bounds.Height - 8, e.Bounds.Height - 8);
			if (Checked)
			{
				e.Graphics.FillRectangle(Brushes.White, Icon);
				using (Pen Tick = new Pen(Color.Black, 3)) e.Graphics.DrawLines(Tick, new Point[] { new Point(Icon.Left + 3, Icon.Top + Icon.Height / 2), new Point(Icon.Left + Icon.Width / 2 - 1, Icon.Bottom - 3), new Point(Icon.Right - 2, Icon.Top + 3) });
			}
			else if (Picture != null) e.Graphics.DrawImage(Picture, Icon);
			using (StringFormat Format = new StringFormat() { LineAlignment = StringAlignment.Center })
			{
				Rectangle R = new Rectangle(e.Bounds.Left + e.Bounds.Height + 4, e.Bounds.Top, e.Bounds.Width - e.Bounds.Height - 8, e.Bounds.Height);
				e.Graphics.DrawString(Text, SystemInformation.MenuFont, Ink, R, Format);
				Format.Alignment = StringAlignment.Far;
				e.Graphics.DrawString(MenuItems.Count > 0 ? "\u25B6" : MyShortcutText, SystemInformation.MenuFont, Ink, R, Format);
			}
		}
	}

	public class MenuItemTitle : MenuItem
	{
		public MenuItemTitle(string Text) : base(Text)
		{
			OwnerDraw = true;
		}

		protected override void OnMeasureItem(MeasureItemEventArgs e)
		{
			e.ItemHeight = 28;
			e.ItemWidth = (int)e.Graphics.MeasureString(Text, SystemInformation.MenuFont).Width + 40;
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			e.Graphics.FillRectangle(SystemBrushes.ControlDark, e.Bounds);
			using (Font Bold = new Font(SystemInformation.MenuFont, FontStyle.Bold))
			using (StringFormat Format = new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
			{
				e.Graphics.DrawString(Text, Bold, SystemBrushes.HighlightText, e.Bounds, Format);
			}
		}
	}
}
