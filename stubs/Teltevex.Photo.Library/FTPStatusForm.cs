// Stand-in for the photo library's lab upload status dialog: the orders waiting in <ContentFolder>Orders/.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Teltevex.Client;

namespace Teltevex.Photo.Library
{
	/// <summary>
	/// One row per subfolder of ContentFolder's Orders, in path order: name, last write time, and
	/// files counted at any depth.
	/// </summary>
	public class FTPStatusForm : Form
	{
		public FTPStatusForm()
		{
			Text = Language.Get("FTPStatus");
			StartPosition = FormStartPosition.CenterParent;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ClientSize = new Size(560, 400);
			ListView Orders = new ListView() { View = View.Details, FullRowSelect = true, Bounds = new Rectangle(10, 10, 540, 340) };
			Orders.Columns.Add(Language.Get("FTPOrder"), 260);
			Orders.Columns.Add(Language.Get("FTPTime"), 180);
			Orders.Columns.Add(Language.Get("FTPFiles"), 80);
			string Folder = AppSettings.ContentFolder + "Orders";
			string[] Names = Directory.Exists(Folder) ? Directory.GetDirectories(Folder) : new string[0];
			Array.Sort(Names);
			foreach (string Name in Names)
			{
				DirectoryInfo Order = new DirectoryInfo(Name);
				Orders.Items.Add(new ListViewItem(new string[] { Order.Name, Order.LastWriteTime.ToString("g"), Order.GetFiles("*", SearchOption.AllDirectories).Length.ToString() }));
			}
			if (Orders.Items.Count == 0) Orders.Items.Add(Language.Get("FTPNoOrders"));
			Button Done = new Button() { Text = Language.Get("Close"), Bounds = new Rectangle(465, 360, 85, 30), DialogResult = DialogResult.Cancel };
			Controls.Add(Orders);
			Controls.Add(Done);
			CancelButton = Done;
		}
	}
}
