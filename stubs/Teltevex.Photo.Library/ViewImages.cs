// Stand-in for the photo library's photo list screen: the session's photos, a page of thumbnails
// at a time.
using System;
using System.Collections;
using System.Drawing;
using Teltevex.Client;
using Teltevex.Client.GUI;
using Teltevex.Client.GUI.ThreadSafe;
using Teltevex.Client.TouchGUI;

namespace Teltevex.Photo.Library
{
	public class ViewImages : RenderContainer
	{
		/// <summary>
		/// Raised with the tapped photo's index in Images.
		/// </summary>
		public event VInt OnView;
		public event SimpleEventHandler OnPrint;
		public event SimpleEventHandler OnBurn;
		/// <summary>
		/// The folder whose photos are shown; null for every photo (this list always shows all).
		/// </summary>
		public string Folder;

		const int Columns = 5;
		const int Rows = 3;
		ArrayList MyThumbs = new ArrayList();
		Button MyPrevious = new Button();
		Button MyNext = new Button();
		HelpText MyPageText = new HelpText();
		Button MyPrint = new Button();
		Button MyBurn = new Button();
		int MyPage;

		/// <summary>
		/// A photo of the list; Index is its place in Images. An edited copy is shown where one exists;
		/// nothing is drawn once the photo has left Images.
		/// </summary>
		class Thumb : Button
		{
			public override void Render(Graphics Canvas)
			{
				if (Index >= Images.Count) return;
				base.Render(Canvas);
				Art.DrawImageInMiddle(Canvas, ImageCache.GetImage(PrintMedia.GetPrintFile(Images.Get(Index).Filename), 256), new Rectangle(0, 0, Width, Height), Style.DefaultMargin / 2);
			}
		}

		public ViewImages()
		{
			Text = Language.Get("ViewImagesTitle");
			for (int i = 0; i < Columns * Rows; i++) MyThumbs.Add(AddButton(new Thumb(), "", Symbols.None));
			AddButton(MyPrevious, "", Symbols.ArrowLeft);
			AddButton(MyNext, "", Symbols.ArrowRight);
			AddButton(MyBurn, Language.Get("ViewImagesBurn"), Symbols.None);
			AddButton(MyPrint, Language.Get("ViewImagesPrint"), Symbols.None);
			AddRenderControl(MyPageText);
			Refresh(true);
		}

		Button AddButton(Button Control, string Text, Symbols Symbol)
		{
			Control.Text = Text;
			Control.Symbol = Symbol;
			Control.OnClick += new SimpleEventHandler(Button_OnClick);
			AddRenderControl(Control);
			return Control;
		}

		void Button_OnClick(object Sender)
		{
			if (Sender == MyPrevious) MyPage--;
			else if (Sender == MyNext) MyPage++;
			else if (Sender == MyPrint && OnPrint != null) OnPrint(this);
			else if (Sender == MyBurn && OnBurn != null) OnBurn(this);
			else if (Sender is Thumb && OnView != null) OnView(((Thumb)Sender).Index);
			Refresh(false);
		}

		/// <summary>
		/// Shows the photos loaded so far; Reset goes back to the first page.
		/// </summary>
		public void Refresh(bool Reset)
		{
			int Count = Images.Count;
			int Pages = Math.Max(1, (Count + MyThumbs.Count - 1) / MyThumbs.Count);
			MyPage = Reset ? 0 : Math.Max(0, Math.Min(MyPage, Pages - 1));
			for (int i = 0; i < MyThumbs.Count; i++)
			{
				Thumb Photo = (Thumb)MyThumbs[i];
				Photo.Index = MyPage * MyThumbs.Count + i;
				Photo.Visible = Photo.Index < Count;
			}
			MyPrevious.Visible = MyPage > 0;
			MyNext.Visible = MyPage < Pages - 1;
			MyPageText.Text = Language.Get("PageOfPages", MyPage + 1, Pages);
			MyBurn.Visible = PrinterSettings.CDBurnDrive != "";
			Invalidate();
		}

		protected override void OnResize(EventArgs e)
		{
			int M = Style.DefaultMargin;
			int Top = Style.DefaultBarHeight + M * 2;
			int H = Style.DefaultBarHeight * 2;
			int W = (Width - M) / Columns;
			int Row = (Height - Top - H - M * 2) / Rows;
			for (int i = 0; i < MyThumbs.Count; i++) ((Thumb)MyThumbs[i]).Bounds = new Rectangle(M + (i % Columns) * W, Top + (i / Columns) * Row, W - M, Row - M);
			int Y = Height - M - H;
			MyPrevious.Offset = MyNext.Offset = H / 5;
			MyPrevious.Bounds = new Rectangle(M, Y, H, H);
			MyPageText.Bounds = new Rectangle(M * 2 + H, Y, H * 3, H);
			MyNext.Bounds = new Rectangle(M * 3 + H * 4, Y, H, H);
			MyPrint.Bounds = new Rectangle(Width - M - H * 3, Y, H * 3, H);
			MyBurn.Bounds = new Rectangle(Width - M * 2 - H * 6, Y, H * 3, H);
			base.OnResize(e);
		}
	}
}
