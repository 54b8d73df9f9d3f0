/*
 * Lists .album files as a paged grid of tiles and reports the one the user picks through
 * OnSelected. Refresh and the TryAgain button scan every inserted drive, while LoadFromPC scans
 * the Saved Albums folder under the content folder. Each of these starts a thread that only
 * marshals back onto the UI thread with Invoke, so the recursive scan that fills MyFiles runs
 * there. OnPaint and OnMouseDown repeat the same grid and paging arithmetic, so a tile drawn in a
 * cell is the tile hit-tested there, and both must change together. A press sets Selected, and the
 * release either turns the page or raises OnSelected.
 */
using System;
using System.IO;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;

using Teltevex.Client.TouchGUI;
using Teltevex.Client.GUI.ThreadSafe;
using Teltevex.Photo.Library;
using Teltevex.Client;

using Teltevex.Client.GUI;
using Button = Teltevex.Client.TouchGUI.Button;

namespace Teltevex.PhotosLive
{
	class AlbumLoading: RenderContainer
	{
		/// <summary>
		/// Raised on mouse release with the full path of the chosen file. While it has no
		/// subscriber, OnMouseUp does nothing at all, not even paging.
		/// </summary>
		public event VString OnSelected;
		
		Button TryAgain = new Button();
		Button LoadFromPC = new Button();
		HelpText MyHelp = new HelpText();
		/// <summary>
		/// Full paths gathered by SearchDir, in search order. Selected and the page arithmetic are
		/// indexes into this list.
		/// </summary>
		List<String> MyFiles = new List<string>();
		
		Bitmap AlbumFile = new Bitmap(typeof(AlbumLoading), "AlbumFile.png");
		
		/// <summary>
		/// -1 means nothing is pressed, 0 to MyFiles.Count - 1 means a file tile, and MyFiles.Count
		/// means the next-page tile.
		/// </summary>
		int Selected = -1;
		
		/// <summary>
		/// 1-based. OnPaint and OnMouseDown reset it to 1 once it passes the page count, which is
		/// how Page++ in OnMouseUp cycles from the last page back to the first.
		/// </summary>
		int Page = 1;
		
		/// <summary>
		/// True while OnSelected runs, so OnPaint draws only the base container and not the grid.
		/// </summary>
		bool Loading = false;
		
		public AlbumLoading()
		{
			Text = Language.Get("AlbumLoad");
		
			AddRenderControl(TryAgain);
			AddRenderControl(LoadFromPC);
			AddRenderControl(MyHelp);
			
			MyHelp.Text = Language.Get("AlbumLoadingDriveHelp2");
			
			TryAgain.Symbol = Symbols.UpGreen;
			TryAgain.Offset = 30;
			TryAgain.ButtonAlignment = ButtonAlignments.Right;
			TryAgain.Text = Language.Get("AlbumLoadingTryAgain");
			TryAgain.Highlight = true;
			TryAgain.OnClick += new SimpleEventHandler(TryAgain_OnClick);
			
			LoadFromPC.Symbol = Symbols.MagicWand;
			LoadFromPC.Offset = 30;
			LoadFromPC.ButtonAlignment = ButtonAlignments.Right;
			LoadFromPC.Text = Language.Get("AlbumLoadFromPC");
			LoadFromPC.Highlight = true;
			LoadFromPC.OnClick += new SimpleEventHandler(LoadFromPC_OnClick);
		}
		void LoadFromPC_OnClick(object Sender)
		{
			// Clearing and repainting first blanks the old grid before the scan refills it.
			MyFiles.Clear();
			Invalidate();
			ThreadStart TS = new ThreadStart(LoadPC);
			Thread MyThread = new Thread(TS);
			MyThread.Start();
		}
		public override void Refresh()
		{
			Loading = false;
			MyFiles.Clear();
			Invalidate();
			ThreadStart TS = new ThreadStart(Load);
			Thread MyThread = new Thread(TS);
			MyThread.Start();
		}
		/// <summary>
		/// Runs first on the worker thread and re-enters itself on the UI thread through Invoke.
		/// Invoke blocks the worker until the scan ends, so MyFiles is only touched on the UI
		/// thread.
		/// </summary>
		void LoadPC()
		{
			if (InvokeRequired)
			{
				Invoke(new VEmpty(LoadPC));
			}
			else
			{
				Selected = -1;
				MyFiles.Clear();
				MyHelp.Visible = true;
				MyHelp.Text = Language.Get("AlbumLoadingDriveHelp2");
				Invalidate();
				
				string NewPath = AppSettings.ContentFolder + "Saved Albums";
				// Creating the folder when it is absent means an empty result shows the help text,
				// rather than the search starting on a missing path.
				if (!Directory.Exists(NewPath)) Directory.CreateDirectory(NewPath);
				
				SearchDir(NewPath, MyFiles);
				
				if (MyFiles.Count > 0)
				{
					MyHelp.Visible = false;
				}
				else
				{
					MyHelp.Text = Language.Get("AlbumLoadingDriveHelp2");
				}
				
				Invalidate();
			}
		}
		
		/// <summary>
		/// Uses the same marshalling as LoadPC, but searches from the root of each drive that
		/// DriveMonitor reports as inserted.
		/// </summary>
		void Load()
		{
			if (InvokeRequired)
			{
				Invoke(new VEmpty(Load));
			}
			else
			{
				Selected = -1;
				MyFiles.Clear();
				MyHelp.Visible = true;
				MyHelp.Text = Language.Get("AlbumLoadingDriveHelp2");
				Invalidate();
				
				//Otherwise lets find the USB Drives
				string[] Drives = DriveMonitor.GetInsertedDrives();
				
				//Now lets search each one
				for (int Count = 0; Count < Drives.Length; Count++)
				{
					SearchDir(Drives[Count], MyFiles);
				}
				if (MyFiles.Count > 0)
				{
					MyHelp.Visible = false;
				}
				else
				{
					// The help text tells apart drives that held no albums and no drive at all.
					if (Drives.Length > 0)
						MyHelp.Text = Language.Get("AlbumLoadingNoneFoundHelp");
					else
						MyHelp.Text = Language.Get("AlbumLoadingDriveHelp2");
				}
				Invalidate();
			}
		}
		
		/// <summary>
		/// Searches depth first: a folder's own files are appended before those of its subfolders.
		/// Any exception, such as from an unreadable folder, silently ends only that branch and
		/// keeps whatever was already added.
		/// </summary>
		void SearchDir(string Dir, List<String> NewFiles)
		{
			try
			{
				string[] Files = Directory.GetFiles(Dir, "*.album");
				for (int Count = 0; Count < Files.Length; Count++)
				{
					NewFiles.Add(Files[Count]);
				}
				
				string[] Dirs = Directory.GetDirectories(Dir);
				for (int Count = 0; Count < Dirs.Length; Count++)
				{
					SearchDir(Dirs[Count], NewFiles);
				}
			}
			catch
			{
			}
		}
		void TryAgain_OnClick(object Sender)
		{
			Refresh();
		}
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// Both action buttons are squares 2.5 bar heights wide, placed either side of the
			// centre two margins above the bottom. The help text sits under the title bar.
			int MenuHeight = (int)(Style.DefaultBarHeight * 2.5);
			TryAgain.Bounds = new Rectangle(Width / 2 - MenuHeight - Style.DefaultMargin, Bottom - Style.DefaultMargin - Style.DefaultMargin - MenuHeight, MenuHeight, MenuHeight);
			LoadFromPC.Bounds = new Rectangle(Width / 2 + Style.DefaultMargin, Bottom - Style.DefaultMargin - Style.DefaultMargin - MenuHeight, MenuHeight, MenuHeight);
			MyHelp.Bounds = new Rectangle(Style.DefaultMargin, Style.DefaultMargin + Style.DefaultMargin + Style.DefaultBarHeight, Width - Style.DefaultMargin - Style.DefaultMargin, MenuHeight);
			base.OnResize(e);
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			//Deselect everything
			Selected = -1;
			if (MyFiles.Count > 0)
			{
				//First work out the buttons
				int ButtonHeight = (int)(Style.DefaultBarHeight * 2.5);
				int SelectWidth = (int)(Style.DefaultBarHeight * 2.5);
				
				//Now workout the page info
				Rectangle ContentArea = new Rectangle(Style.DefaultMargin, Style.DefaultMargin + Style.DefaultMargin + Style.DefaultBarHeight, Width - Style.DefaultMargin - Style.DefaultMargin, Height - SelectWidth - Style.DefaultBarHeight - Style.DefaultMargin * 5);
				// The grid area leaves room for the title bar above and the button row below. Each
				// cell is ButtonHeight wide, including a half-margin gap, and the extra half
				// margin lets the last column fit without its gap. With a 40 pixel bar and a 10
				// pixel margin, cells are 100 wide, so a 610 wide area gives floor(615/100) = 6
				// columns.
				int PageWidth = (int)Math.Floor((float)(ContentArea.Width + Style.DefaultMargin / 2) / (float)(ButtonHeight));
				int PageHeight = (int)Math.Floor((float)(ContentArea.Height + Style.DefaultMargin / 2) / (float)(ButtonHeight));
				
				int TotalPages = 1;
				if (MyFiles.Count > PageHeight * PageWidth)
				{

					// Once the files overflow one page, the last cell of every page holds the
					// next-page tile, so each page carries one file fewer. For example, 6 cells
					// and 13 files give ceil(13/5) = 3 pages, starting at indexes 0, 5 and 10.
					TotalPages = (int)Math.Ceiling((float)MyFiles.Count / (float)(PageHeight * PageWidth - 1));
				}
				
				// Resets Page when the list has shrunk or paging has passed the end.
				if (Page > TotalPages)
				{
					Page = 1;
				}
				
				int ImagesPerPage = PageHeight * PageWidth;
				if (TotalPages > 1) ImagesPerPage--;

				int StartPage = (Page - 1) * ImagesPerPage;
				
				int X = 0, Y = 0;
				// Cells fill left to right, then top to bottom, in the same order OnPaint draws
				// them.
				for (int Count = StartPage; Count < MyFiles.Count && Count < StartPage + ImagesPerPage; Count++)
				{
					Rectangle ThisButton = new Rectangle(ContentArea.Left + ButtonHeight * X, ContentArea.Top + ButtonHeight * Y, ButtonHeight - Style.DefaultMargin / 2, ButtonHeight - Style.DefaultMargin / 2);
					if (ThisButton.Contains(e.X, e.Y))
					{
						Selected = Count;
					}
					
					X++;
					if (X == PageWidth)
					{
						X = 0;
						Y++;
					}
				}
				
				if (TotalPages > 1)
				{
					// The next-page tile always takes the bottom-right cell, which the reduced
					// ImagesPerPage leaves free on every page.
					X = PageWidth - 1;
					Y = PageHeight - 1;
					
					Rectangle ThisButton = new Rectangle(ContentArea.Left + ButtonHeight * X, ContentArea.Top + ButtonHeight * Y, ButtonHeight - Style.DefaultMargin / 2, ButtonHeight - Style.DefaultMargin / 2);
					if (ThisButton.Contains(e.X, e.Y))
					{
						Selected = MyFiles.Count;
					}
				}
			}
			
			Invalidate();
			base.OnMouseDown(e);
		}
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (Selected != -1 && OnSelected != null)
			{
				if (Selected == MyFiles.Count)
				{
					Page++;
					Selected = -1;
					Invalidate();
				}
				else
				{
					// The order matters. The buttons are hidden and the loading message shown,
					// DoEvents lets that paint, a half-second pause follows, and OnSelected is
					// called synchronously. The controls are restored only after the handler
					// returns.
					Loading = true;
					TryAgain.Visible = false;
					LoadFromPC.Visible = false;
					MyHelp.Text = Language.Get("AlbumLoading");
					MyHelp.Visible = true;
					Invalidate();
					Application.DoEvents();
					System.Threading.Thread.Sleep(500);
					OnSelected(MyFiles[Selected]);
					Selected = -1;
					Loading = false;
					TryAgain.Visible = true;
					LoadFromPC.Visible = true;
					MyHelp.Visible = false;
				}
			}
			base.OnMouseUp(e);
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			if (Loading)
			{
				base.OnPaint(e);
				return;
			}
			base.OnPaint(e);
			if (MyFiles.Count > 0)
			{
				//First work out the buttons
				int ButtonHeight = (int)(Style.DefaultBarHeight * 2.5);
				int SelectWidth = (int)(Style.DefaultBarHeight * 2.5);
				
				//Now workout the page info
				Rectangle ContentArea = new Rectangle(Style.DefaultMargin, Style.DefaultMargin + Style.DefaultMargin + Style.DefaultBarHeight, Width - Style.DefaultMargin - Style.DefaultMargin, Height - SelectWidth - Style.DefaultBarHeight - Style.DefaultMargin * 5);
				int PageWidth = (int)Math.Floor((float)(ContentArea.Width + Style.DefaultMargin / 2) / (float)(ButtonHeight));
				int PageHeight = (int)Math.Floor((float)(ContentArea.Height + Style.DefaultMargin / 2) / (float)(ButtonHeight));
				
				int X = 0, Y = 0;
				
				int TotalPages = 1;
				if (MyFiles.Count > PageHeight * PageWidth)
				{
					TotalPages = (int)Math.Ceiling((float)MyFiles.Count / (float)(PageHeight * PageWidth - 1));
				}
				
				if (Page > TotalPages)
				{
					Page = 1;
				}
				
				int ImagesPerPage = PageHeight * PageWidth;
				if (TotalPages > 1) ImagesPerPage--;

				int StartPage = (Page - 1) * ImagesPerPage;
				
				// Each tile shows the file name without its extension in its top fifth and the
				// album icon in the other four fifths.
				for (int Count = StartPage; Count < MyFiles.Count && Count < StartPage + ImagesPerPage; Count++)
				{
					Rectangle ThisButton = new Rectangle(ContentArea.Left + ButtonHeight * X, ContentArea.Top + ButtonHeight * Y, ButtonHeight - Style.DefaultMargin / 2, ButtonHeight - Style.DefaultMargin / 2);
					
					if (Selected == Count)
					{
						Art.FillRoundRectangle(e.Graphics, Style.HighlightBrush, ThisButton, 0.1f);
					}
					else
					{
						Art.FillRoundRectangle(e.Graphics, Style.MenuBrush, ThisButton, 0.1f);
					}
					
					Art.DrawTextInMiddle(e.Graphics, Path.GetFileNameWithoutExtension(MyFiles[Count]), ThisButton.Height * 0.2f, Style.TextBrush, new Rectangle(ThisButton.Left + 1, ThisButton.Top + 1, ThisButton.Width - 2, (int)(ThisButton.Height * 0.2) - 2));
					
					Art.DrawImageInMiddle(e.Graphics, AlbumFile, new Rectangle(ThisButton.Left + 1, ThisButton.Top + 1 + (int)(ThisButton.Height * 0.2), ThisButton.Width - 2, (int)(ThisButton.Height * 0.8) - 2), 0);
					X++;
					if (X == PageWidth)
					{
						X = 0;
						Y++;
					}
				}
				
				if (TotalPages > 1)
				{
					X = PageWidth - 1;
					Y = PageHeight - 1;
					
					Rectangle ThisButton = new Rectangle(ContentArea.Left + ButtonHeight * X, ContentArea.Top + ButtonHeight * Y, ButtonHeight - Style.DefaultMargin / 2, ButtonHeight - Style.DefaultMargin / 2);
					
					if (Selected == MyFiles.Count)
					{
						Art.FillRoundRectangle(e.Graphics, Style.HighlightBrush, ThisButton, 0.1f);
					}
					else
					{
						Art.FillRoundRectangle(e.Graphics, Style.MenuBrush, ThisButton, 0.1f);
					}
					
					// The label names the page this tile leads to, wrapping after the last page;
					// for example, page 3 of 3 shows 1.
					int CPage = Page + 1;
					if (CPage > TotalPages)
					{
						CPage = 1;
					}
					Art.DrawTextInMiddle(e.Graphics, Language.Get("LoadPage", CPage), ThisButton.Height * 0.2f, Style.TextBrush, new Rectangle(ThisButton.Left + 1, ThisButton.Top + 1, ThisButton.Width - 2, (int)(ThisButton.Height * 0.2) - 2));
					
					e.Graphics.FillPath(Style.TextBrush, Art.GetSymbols(Symbols.Right, new RectangleF(ThisButton.Left + 1 + (int)(ThisButton.Width * 0.2), ThisButton.Top + 1 + (int)(ThisButton.Height * 0.3), (int)(ThisButton.Width * 0.6), (int)(ThisButton.Height * 0.6) - 2)));	
				}
			}
		}
	}
}
