// Stand-in for the photo library's print choice screen: a size at a time, a tap on a photo adds a print.
using System;
using System.Collections;
using System.Drawing;
using Teltevex.Client;
using Teltevex.Client.GUI;
using Teltevex.Client.TouchGUI;

namespace Teltevex.Photo.Library
{
	public class ChooseImages2 : RenderContainer
	{
		public event SimpleEventHandler OnComplete;

		ArrayList MyPhotos = new ArrayList();
		ArrayList MySizeButtons = new ArrayList();
		PhotoTile[] MyTiles = new PhotoTile[8];
		Button[] MyLess = new Button[8];
		Button MyPrevious;
		Button MyNext;
		Button MyContinue;
		HelpText MyHelp = new HelpText();
		PrintSize MySize;
		int MyPage;

		/// <summary>
		/// A photo with its copies in the chosen size.
		/// </summary>
		class PhotoTile : Button
		{
			public string Filename;
			public int Copies;

			public override void Render(Graphics Canvas)
			{
				Rectangle R = new Rectangle(0, 0, Width - 1, Height - 1);
				Art.FillRoundRectangle(Canvas, (Copies > 0) ? Style.HighlightBrush : Style.MenuBrush, R, 0.05f);
				Art.DrawImageInMiddle(Canvas, ImageCache.GetImage(PrintMedia.GetPrintFile(Filename), 256), R, Style.DefaultMargin);
				if (Copies == 0) return;
				Rectangle Badge = new Rectangle(Width - Style.DefaultBarHeight * 2, 0, Style.DefaultBarHeight * 2, Style.DefaultBarHeight);
				Art.FillRoundRectangle(Canvas, Style.HighlightBrush, Badge, 0.3f);
				Art.DrawTextInMiddle(Canvas, Language.Get("X") + Copies, Badge.Height * 0.7f, Style.TextBrush, Badge);
			}
		}

		public ChooseImages2()
		{
			Text = Language.Get("ChoosePrintsTitle");
			for (int i = 0; i < MyTiles.Length; i++)
			{
				MyTiles[i] = new PhotoTile();
				MyTiles[i].Index = i;
				MyTiles[i].OnClick += new SimpleEventHandler(Button_OnClick);
				AddRenderControl(MyTiles[i]);
			}
			// Added after the tiles, so a tap on one reaches it rather than the tile below.
			for (int i = 0; i < MyLess.Length; i++)
			{
				MyLess[i] = AddButton("-", Symbols.None);
				MyLess[i].Index = i;
			}
			MyPrevious = AddButton(Language.Get("PreviousPage"), Symbols.ArrowLeft);
			MyNext = AddButton(Language.Get("NextPage"), Symbols.ArrowRight);
			MyContinue = AddButton(Language.Get("Continue"), Symbols.OK);
			MyContinue.Highlight = true;
			AddRenderControl(MyHelp);
		}

		Button AddButton(string Text, Symbols Symbol)
		{
			Button B = new Button();
			B.Text = Text;
			B.Symbol = Symbol;
			B.ButtonAlignment = ButtonAlignments.CenterLeft;
			B.Offset = Style.DefaultMargin;
			B.OnClick += new SimpleEventHandler(Button_OnClick);
			AddRenderControl(B);
			return B;
		}

		/// <summary>
		/// Lists the photos of the folder (all photos when it is null) and the sizes at their
		/// current prices; Reset goes back to the first page and size but keeps the prints chosen.
		/// </summary>
		public void Refresh(bool Reset, string Folder)
		{
			if (MySizeButtons.Count == 0)
			{
				foreach (PrintSize Size in PrinterSettings.PrintSizes)
				{
					Button B = AddButton("", Symbols.None);
					B.Index = MySizeButtons.Count;
					MySizeButtons.Add(B);
				}
				OnResize(null);
			}
			foreach (Button B in MySizeButtons)
			{
				PrintSize Size = (PrintSize)PrinterSettings.PrintSizes[B.Index];
				B.Text = Size.GetName() + " " + PrintMedia.Money(Size.Price);
			}
			MyPhotos.Clear();
			for (int i = 0; i < Images.Count; i++)
			{
				PhotoImage Photo = Images.Get(i);
				if (Folder == null || Photo.Folder == Folder) MyPhotos.Add(Photo.Filename);
			}
			if (Reset || MySize == null)
			{
				MyPage = 0;
				MySize = (PrintSize)PrinterSettings.PrintSizes[0];
			}
			UpdatePage();
		}

		void Button_OnClick(object Sender)
		{
			int Index = ((Button)Sender).Index;
			if (Sender == MyContinue)
			{
				if (PrinterSettings.GetCopies(null, null) == 0) MyHelp.Text = Language.Get("ChoosePrintsNone");
				else if (OnComplete != null) OnComplete(this);
				return;
			}
			if (Sender == MyNext) MyPage++;
			else if (Sender == MyPrevious) MyPage--;
			else if (MySizeButtons.Contains(Sender)) MySize = (PrintSize)PrinterSettings.PrintSizes[Index];
			else PrinterSettings.SetCopies(MyTiles[Index].Filename, MySize, MyTiles[Index].Copies + ((Sender is PhotoTile) ? 1 : -1));
			UpdatePage();
		}

		void UpdatePage()
		{
			int Pages = Math.Max(1, (MyPhotos.Count + MyTiles.Length - 1) / MyTiles.Length);
			MyPage = Math.Max(0, Math.Min(MyPage, Pages - 1));
			for (int i = 0; i < MyTiles.Length; i++)
			{
				int Index = MyPage * MyTiles.Length + i;
				MyTiles[i].Visible = Index < MyPhotos.Count;
				if (MyTiles[i].Visible)
				{
					MyTiles[i].Filename = (string)MyPhotos[Index];
					MyTiles[i].Copies = PrinterSettings.GetCopies(MyTiles[i].Filename, MySize);
				}
				MyLess[i].Visible = MyTiles[i].Visible && MyTiles[i].Copies > 0;
			}
			foreach (Button B in MySizeButtons) B.Highlight = PrinterSettings.PrintSizes[B.Index] == MySize;
			MyPrevious.Visible = MyPage > 0;
			MyNext.Visible = MyPage < Pages - 1;
			MyHelp.Text = Language.Get("ChoosePrintsHelp", PrinterSettings.GetCopies(null, null), PrintMedia.Money(PrinterSettings.GetTotal(false)));
			Invalidate();
		}

		/// <summary>
		/// The sizes across the top, two rows of four photos, and the page buttons, help and
		/// Continue across the bottom.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			int M = Style.DefaultMargin;
			int Row = Style.DefaultBarHeight * 3 / 2;
			int Top = Style.DefaultBarHeight + M * 2;
			for (int i = 0; i < MySizeButtons.Count; i++)
			{
				int W = (Width - M) / MySizeButtons.Count;
				((Button)MySizeButtons[i]).Bounds = new Rectangle(M + i * W, Top, W - M, Row);
			}
			Top += Row + M;
			int TileWidth = (Width - M) / 4;
			int TileHeight = (Height - Top - Row - M) / 2;
			for (int i = 0; i < MyTiles.Length; i++)
			{
				MyTiles[i].Bounds = new Rectangle(M + (i % 4) * TileWidth, Top + (i / 4) * TileHeight, TileWidth - M, TileHeight - M);
				MyLess[i].Bounds = new Rectangle(MyTiles[i].Bounds.Left, MyTiles[i].Bounds.Bottom - Row, Row, Row);
			}
			int Fifth = (Width - M) / 5;
			Top = Height - Row - M;
			MyPrevious.Bounds = new Rectangle(M, Top, Fifth - M, Row);
			MyHelp.Bounds = new Rectangle(M + Fifth, Top, Fifth * 2 - M, Row);
			MyNext.Bounds = new Rectangle(M + Fifth * 3, Top, Fifth - M, Row);
			MyContinue.Bounds = new Rectangle(M + Fifth * 4, Top, Fifth - M, Row);
			base.OnResize(e);
		}
	}
}
