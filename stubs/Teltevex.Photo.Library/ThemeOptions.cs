// Stand-in for the photo library's album theme screen: the themes filled with the customer's photos or empty, and more of each.
using System;
using System.Collections;
using System.Drawing;
using Teltevex.Client;
using Teltevex.Client.GUI;
using Teltevex.Client.TouchGUI;

namespace Teltevex.Photo.Library
{
	/// <summary>
	/// A theme's first page with the theme's name under it.
	/// </summary>
	public class ThemeTile : Button
	{
		public Layout Theme;
		public bool Full;

		public override void Render(Graphics Canvas)
		{
			base.Render(Canvas);
			int M = Style.DefaultMargin, Bar = Style.DefaultBarHeight;
			LayoutPage Page = (LayoutPage)Theme.Pages[0];
			PrintAlbum.DrawPage(Canvas, Theme, Page, PrintAlbum.Fit(PrintAlbum.PageSize(Theme, Page), new Rectangle(M, M, Width - M * 2, Height - Bar - M)), 150, false);
			Art.DrawTextInMiddle(Canvas, Theme.ThemeName, Bar * 0.45f, Style.TextBrush, new Rectangle(0, Height - Bar, Width, Bar));
		}
	}

	/// <summary>
	/// A screen of theme tiles; a tap raises OnSelected with the tile's theme.
	/// </summary>
	public class ThemeList : RenderContainer
	{
		public event ThemeSelectedEventHandler OnSelected;
		ArrayList MyTiles = new ArrayList();

		/// <summary>
		/// Shows at most Max of the album's themes from tile First on, in rows of Columns inside
		/// Area. Tiles not placed again stay hidden.
		/// </summary>
		protected void PlaceTiles(int First, Album NewAlbum, bool Full, Rectangle Area, int Columns, int Max)
		{
			if (First == 0) foreach (ThemeTile T in MyTiles) T.Visible = false;
			int Count = (NewAlbum == null) ? 0 : Math.Min(Max, NewAlbum.Layouts.Count);
			int W = Area.Width / Columns;
			int H = Math.Min(Area.Height / Math.Max(1, (Count + Columns - 1) / Columns), W);
			for (int i = 0; i < Count; i++)
			{
				while (MyTiles.Count <= First + i)
				{
					ThemeTile New = new ThemeTile();
					New.OnClick += new SimpleEventHandler(Tile_OnClick);
					AddRenderControl(New);
					MyTiles.Add(New);
				}
				ThemeTile T = (ThemeTile)MyTiles[First + i];
				T.Theme = (Layout)NewAlbum.Layouts[i];
				T.Full = Full;
				T.Bounds = new Rectangle(Area.Left + (i % Columns) * W, Area.Top + (i / Columns) * H, W - Style.DefaultMargin, H - Style.DefaultMargin);
				T.Visible = true;
			}
			Invalidate();
		}

		void Tile_OnClick(object Sender)
		{
			if (OnSelected != null) OnSelected(((ThemeTile)Sender).Theme, ((ThemeTile)Sender).Full);
		}
	}

	public class ThemeOptions : ThemeList
	{
		public event SimpleEventHandler OnMoreBlank;
		public event SimpleEventHandler OnMoreFull;
		public Album Album;
		Button MyMoreFull = new Button(Language.Get("ThemeMore"), Symbols.ArrowRight, false);
		Button MyMoreBlank = new Button(Language.Get("ThemeMore"), Symbols.ArrowRight, false);
		HelpText MyFullText = new HelpText();
		HelpText MyBlankText = new HelpText();

		public ThemeOptions()
		{
			Text = Language.Get("ThemeOptionsTitle");
			MyFullText.Text = Language.Get("ThemeFull");
			MyBlankText.Text = Language.Get("ThemeBlank");
			AddRenderControl(MyMoreFull);
			AddRenderControl(MyMoreBlank);
			MyMoreFull.OnClick += new SimpleEventHandler(MyMoreFull_OnClick);
			MyMoreBlank.OnClick += new SimpleEventHandler(MyMoreBlank_OnClick);
			AddRenderControl(MyFullText);
			AddRenderControl(MyBlankText);
		}

		public void Refresh(Album NewAlbum)
		{
			Album = NewAlbum;
			OnResize(null);
		}

		void MyMoreFull_OnClick(object Sender)
		{
			if (OnMoreFull != null) OnMoreFull(this);
		}

		void MyMoreBlank_OnClick(object Sender)
		{
			if (OnMoreBlank != null) OnMoreBlank(this);
		}

		/// <summary>
		/// Two rows, the full themes over the empty ones, three tiles each and then More.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			int M = Style.DefaultMargin, Bar = Style.DefaultBarHeight;
			int Row = (Height - Bar * 3 - M * 4) / 2;
			int TilesWidth = (Width - M * 2) * 3 / 4;
			for (int i = 0; i < 2; i++)
			{
				int Top = Bar + M * 2 + i * (Row + Bar + M);
				((i == 0) ? MyFullText : MyBlankText).Bounds = new Rectangle(M, Top, Width - M * 2, Bar);
				PlaceTiles(i * 3, Album, i == 0, new Rectangle(M, Top + Bar, TilesWidth, Row), 3, 3);
				((i == 0) ? MyMoreFull : MyMoreBlank).Bounds = new Rectangle(M + TilesWidth, Top + Bar, Width - TilesWidth - M * 3, Math.Min(Row - M, TilesWidth / 3 - M));
			}
			base.OnResize(e);
		}
	}
}
