// Stand-in for the kiosk framework's operator control panel: a big button per menu entry.
using System;
using System.Drawing;
using System.Windows.Forms;
using Teltevex.Client.GUI.Menus;

namespace Teltevex.Client.GUI
{
	public class ControlPanel : Form
	{
		Menu MyMenu;
		int MyColumns;
		MenuItem MyChosen;

		public ControlPanel(ContextMenu Menu, Icon NewIcon, int Columns, bool FullScreen)
		{
			MyMenu = Menu;
			MyColumns = Columns;
			Icon = NewIcon;
			Text = Language.Get("ControlPanel");
			StartPosition = FormStartPosition.CenterScreen;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			Size = FullScreen ? Screen.PrimaryScreen.Bounds.Size : new Size(800, 600);
		}

		/// <summary>
		/// The entry tapped is clicked once the panel has closed, so its own dialog or the end of
		/// the program does not stack on the panel.
		/// </summary>
		public new DialogResult ShowDialog()
		{
			MyChosen = null;
			ShowEntries(MyMenu);
			DialogResult Result = base.ShowDialog();
			if (MyChosen != null) MyChosen.PerformClick();
			return Result;
		}

		void ShowEntries(Menu Parent)
		{
			Controls.Clear();
			int Count = Parent.MenuItems.Count + 1;
			int Rows = (Count + MyColumns - 1) / MyColumns;
			int W = (ClientSize.Width - 10) / MyColumns;
			int H = Math.Min((ClientSize.Height - 10) / Rows, 160);
			int Place = 0;
			foreach (MenuItem Item in Parent.MenuItems)
			{
				if (Item is MenuItemTitle) continue;
				AddButton(Item.Text, (Item is MenuItemPlus) ? ((MenuItemPlus)Item).Picture : null, Item, Place++, W, H);
			}
			AddButton(Language.Get("Close"), null, null, Place, W, H);
		}

		void AddButton(string Text, Image Picture, MenuItem Item, int Place, int W, int H)
		{
			System.Windows.Forms.Button B = new System.Windows.Forms.Button();
			B.Text = (Item != null && Item.Checked) ? "\u2713 " + Text : Text;
			B.Image = Picture;
			B.ImageAlign = ContentAlignment.TopCenter;
			B.TextAlign = ContentAlignment.BottomCenter;
			B.Font = TouchGUI.Style.GetFont(16);
			B.Bounds = new Rectangle(10 + (Place % MyColumns) * W, 10 + (Place / MyColumns) * H, W - 10, H - 10);
			B.Tag = Item;
			B.Click += new EventHandler(B_Click);
			Controls.Add(B);
		}

		void B_Click(object Sender, EventArgs e)
		{
			MenuItem Item = (MenuItem)((Control)Sender).Tag;
			if (Item != null && Item.MenuItems.Count > 0)
			{
				ShowEntries(Item);
				return;
			}
			MyChosen = Item;
			Close();
		}
	}
}
