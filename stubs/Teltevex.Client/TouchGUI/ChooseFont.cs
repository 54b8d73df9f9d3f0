// Stand-in for the kiosk framework's font picker: the installed font families, a page at a time.
using System;
using System.Drawing;
using Teltevex.Client.GUI;

namespace Teltevex.Client.TouchGUI
{
	public class ChooseFont : RenderContainer
	{
		public event SimpleEventHandler OnComplete;

		/// <summary>
		/// The family last tapped.
		/// </summary>
		public string FontName;

		FontTile[] MyTiles;
		Button MyNext = new Button();
		int MyPage;
		int MyPerPage = 1;

		class FontTile : Button
		{
			public override void Render(Graphics Canvas)
			{
				Rectangle R = new Rectangle(0, 0, Width - 1, Height - 1);
				Art.FillRoundRectangle(Canvas, Pressed ? Style.HighlightBrush : Style.MenuBrush, R, 0.15f);
				using (Font F = new Font(Text, Height * 0.4f, GraphicsUnit.Pixel))
				using (StringFormat S = new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
				{
					Canvas.DrawString(Text, F, Style.TextBrush, R, S);
				}
			}
		}

		public ChooseFont()
		{
			Text = Language.Get("LayoutFont");
			FontFamily[] Families = FontFamily.Families;
			MyTiles = new FontTile[Families.Length];
			for (int i = 0; i < Families.Length; i++)
			{
				MyTiles[i] = new FontTile();
				MyTiles[i].Text = Families[i].Name;
				MyTiles[i].OnClick += new SimpleEventHandler(Tile_OnClick);
				AddRenderControl(MyTiles[i]);
			}
			MyNext.Symbol = Symbols.ArrowRight;
			MyNext.Text = Language.Get("NextPage");
			MyNext.ButtonAlignment = ButtonAlignments.CenterLeft;
			MyNext.Offset = 6;
			MyNext.OnClick += new SimpleEventHandler(MyNext_OnClick);
			AddRenderControl(MyNext);
		}

		void Tile_OnClick(object Sender)
		{
			FontName = ((FontTile)Sender).Text;
			if (OnComplete != null) OnComplete(this);
		}

		void MyNext_OnClick(object Sender)
		{
			MyPage++;
			if (MyPage * MyPerPage >= MyTiles.Length) MyPage = 0;
			OnResize(null);
			Invalidate();
		}

		protected override void OnResize(EventArgs e)
		{
			int M = Style.DefaultMargin;
			int Bar = Style.DefaultBarHeight;
			int Top = Bar + M * 2;
			int W = Math.Max((Width - M) / 3, 1);
			int H = (int)(Bar * 1.5) + M;
			int Rows = Math.Max((Height - Top - H) / H, 1);
			MyPerPage = Rows * 3;
			for (int i = 0; i < MyTiles.Length; i++)
			{
				int Place = i - MyPage * MyPerPage;
				MyTiles[i].Visible = Place >= 0 && Place < MyPerPage;
				MyTiles[i].Bounds = new Rectangle(M + (Place % 3) * W, Top + (Math.Max(Place, 0) / 3) * H, W - M, H - M);
			}
			MyNext.Visible = MyTiles.Length > MyPerPage;
			MyNext.Bounds = new Rectangle(Width - W, Height - H, W - M, H - M);
			base.OnResize(e);
		}
	}
}
