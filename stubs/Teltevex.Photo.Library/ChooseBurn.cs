// Stand-in for the photo library's CD choice screen: pages of the photos and videos, a tap chooses one.
using System;
using System.Drawing;
using System.IO;
using Teltevex.Client;
using Teltevex.Client.TouchGUI;

namespace Teltevex.Photo.Library
{
	public class ChooseBurn : RenderContainer
	{
		public event SimpleEventHandler OnComplete;
		const int Columns = 4;
		PictureButton[] MyTiles = new PictureButton[Columns * 3];
		Button[] MyButtons = new Button[5];
		HelpText MyHelp = new HelpText();
		int MyPage;

		public ChooseBurn()
		{
			Text = Language.Get("ChooseBurnTitle");
			for (int i = 0; i < MyTiles.Length; i++)
			{
				MyTiles[i] = new PictureButton();
				MyTiles[i].OnClick += new SimpleEventHandler(Tile_OnClick);
				AddRenderControl(MyTiles[i]);
			}
			string[] Keys = { "ChooseBurnAll", "ChooseBurnNone", "ChooseBurnPrevious", "NextPage", "Continue" };
			for (int i = 0; i < MyButtons.Length; i++)
			{
				MyButtons[i] = new Button();
				MyButtons[i].Text = Language.Get(Keys[i]);
				MyButtons[i].Index = i;
				MyButtons[i].OnClick += new SimpleEventHandler(Button_OnClick);
				AddRenderControl(MyButtons[i]);
			}
			MyButtons[4].Highlight = true;
			AddRenderControl(MyHelp);
		}

		/// <summary>
		/// Photos first, then videos, as the burner counts them.
		/// </summary>
		static PhotoImage Item(int Index)
		{
			return (Index < Images.Count) ? Images.Get(Index) : Images.GetVideo(Index - Images.Count);
		}

		/// <summary>
		/// Shows the page as it is now; Reset drops every choice and goes to the first page.
		/// </summary>
		public void Refresh(bool Reset)
		{
			int Total = Images.Count + Images.CountVideos;
			if (Reset)
			{
				MyPage = 0;
				for (int i = 0; i < Total; i++) Item(i).Burn = false;
			}
			int Pages = Math.Max(1, (Total + MyTiles.Length - 1) / MyTiles.Length);
			MyPage = Math.Min(MyPage, Pages - 1);
			for (int i = 0; i < MyTiles.Length; i++)
			{
				PictureButton Tile = MyTiles[i];
				Tile.Index = MyPage * MyTiles.Length + i;
				Tile.Visible = Tile.Index < Total;
				if (!Tile.Visible) continue;
				PhotoImage Photo = Item(Tile.Index);
				Tile.Filename = PrintMedia.GetPrintFile(Photo.Filename);
				Tile.Text = Images.IsVideo(Photo.Filename) ? Path.GetFileName(Photo.Filename) : "";
				Tile.Highlight = Photo.Burn;
			}
			MyButtons[2].Visible = MyPage > 0;
			MyButtons[3].Visible = MyPage < Pages - 1;
			MyHelp.Text = Language.Get("ChooseBurnHelp", Images.CountBurn, MyPage + 1, Pages);
			Invalidate();
		}

		void Tile_OnClick(object Sender)
		{
			PhotoImage Photo = Item(((Button)Sender).Index);
			Photo.Burn = !Photo.Burn;
			Refresh(false);
		}

		/// <summary>
		/// All, None, previous page, next page, Continue (only with something chosen).
		/// </summary>
		void Button_OnClick(object Sender)
		{
			int Index = ((Button)Sender).Index;
			if (Index == 4 && Images.CountBurn > 0)
			{
				if (OnComplete != null) OnComplete(this);
				return;
			}
			if (Index < 2)
			{
				for (int i = 0; i < Images.Count + Images.CountVideos; i++) Item(i).Burn = (Index == 0);
			}
			MyPage += (Index == 2) ? -1 : (Index == 3) ? 1 : 0;
			Refresh(false);
			if (Index == 4) MyHelp.Text = Language.Get("ChooseBurnNothing");
		}

		protected override void OnResize(EventArgs e)
		{
			int M = Style.DefaultMargin;
			int Top = Style.DefaultBarHeight + M * 2;
			int Side = Math.Min(Width / 5, 180);
			int GridWidth = Width - Side - M * 2;
			int GridHeight = Height - Top - Style.DefaultBarHeight - M;
			for (int i = 0; i < MyTiles.Length; i++)
			{
				MyTiles[i].Bounds = new Rectangle(M + i % Columns * GridWidth / Columns, Top + i / Columns * GridHeight / 3, GridWidth / Columns - M, GridHeight / 3 - M);
			}
			int ButtonHeight = (Height - Top) / MyButtons.Length - M;
			for (int i = 0; i < MyButtons.Length; i++)
			{
				MyButtons[i].Bounds = new Rectangle(Width - Side - M, Top + i * (ButtonHeight + M), Side, ButtonHeight);
			}
			MyHelp.Bounds = new Rectangle(M, Height - Style.DefaultBarHeight - M, GridWidth - M, Style.DefaultBarHeight);
			base.OnResize(e);
		}
	}
}
