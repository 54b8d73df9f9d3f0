// Stand-in for the photo library's album preview screen: the pages as they will print, a page at a time.
using System;
using System.Drawing;
using System.Windows.Forms;
using Teltevex.Client;
using Teltevex.Client.GUI;
using Teltevex.Client.TouchGUI;
using Button = Teltevex.Client.TouchGUI.Button;

namespace Teltevex.Photo.Library
{
	public class AlbumPreview : RenderContainer
	{
		public event SimpleEventHandler OnComplete;
		public Layout CurrentLayout;
		public bool Full;
		protected int MyPage;
		/// <summary>
		/// Where the page is drawn, and the height kept under the page turning buttons.
		/// </summary>
		protected Rectangle MyArea;
		protected int MyStrip;
		/// <summary>
		/// Draws the pages as they print: no empty slots or text outlines.
		/// </summary>
		protected bool MyPrint = true;
		protected Button MyDone = new Button(Language.Get("Continue"), Symbols.OK, true);
		Button MyPrevious = new Button();
		Button MyNext = new Button();

		public AlbumPreview()
		{
			Text = Language.Get("AlbumPreviewTitle");
			MyPrevious.Symbol = Symbols.ArrowLeft;
			MyNext.Symbol = Symbols.ArrowRight;
			MyDone.OnClick += new SimpleEventHandler(MyDone_OnClick);
			MyPrevious.OnClick += new SimpleEventHandler(MyPrevious_OnClick);
			MyNext.OnClick += new SimpleEventHandler(MyNext_OnClick);
			AddRenderControl(MyDone);
			AddRenderControl(MyPrevious);
			AddRenderControl(MyNext);
		}

		public LayoutPage CurrentPage
		{
			get { return (CurrentLayout == null) ? null : (LayoutPage)CurrentLayout.Pages[MyPage]; }
		}

		public void Refresh(Layout NewLayout, bool NewFull)
		{
			CurrentLayout = NewLayout;
			Full = NewFull;
			MyPage = 0;
			Turned();
		}

		/// <summary>
		/// The current page as it is drawn on the screen.
		/// </summary>
		protected Rectangle PageBounds
		{
			get { return PrintAlbum.Fit(PrintAlbum.PageSize(CurrentLayout, CurrentPage), MyArea); }
		}

		protected virtual void Turned()
		{
			Invalidate();
		}

		void MyDone_OnClick(object Sender)
		{
			if (OnComplete != null) OnComplete(this);
		}

		void MyPrevious_OnClick(object Sender)
		{
			if (MyPage == 0) return;
			MyPage--;
			Turned();
		}

		void MyNext_OnClick(object Sender)
		{
			if (MyPage == CurrentLayout.Pages.Count - 1) return;
			MyPage++;
			Turned();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (CurrentLayout == null) return;
			PrintAlbum.DrawPage(e.Graphics, CurrentLayout, CurrentPage, PageBounds, 600, MyPrint);
			Rectangle Label = new Rectangle(MyPrevious.Bounds.Right, MyPrevious.Bounds.Top, MyNext.Bounds.Left - MyPrevious.Bounds.Right, MyNext.Height);
			Art.DrawTextInMiddle(e.Graphics, Language.Get("PageOfPages", MyPage + 1, CurrentLayout.Pages.Count), Style.DefaultBarHeight * 0.5f, Style.TextBrush, Label);
		}

		/// <summary>
		/// The page on the left with the page turning buttons under it, Done at the bottom right.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			int M = Style.DefaultMargin, Bar = Style.DefaultBarHeight, Side = Width / 5;
			int Bottom = Height - MyStrip - M;
			MyPrevious.Bounds = new Rectangle(M, Bottom - Bar, Bar * 2, Bar);
			MyNext.Bounds = new Rectangle(Width - Side - M * 2 - Bar * 2, Bottom - Bar, Bar * 2, Bar);
			MyArea = new Rectangle(M, Bar + M * 2, Width - Side - M * 3, Bottom - Bar * 2 - M * 3);
			MyDone.Bounds = new Rectangle(Width - Side - M, Height - Bar * 3 - M, Side, Bar * 3);
			base.OnResize(e);
		}
	}
}
