// Stand-in for the photo library's print preview screen: each chosen print with its price, and the total.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Teltevex.Client;
using Teltevex.Client.GUI;
using Teltevex.Client.TouchGUI;
using Button = Teltevex.Client.TouchGUI.Button;

namespace Teltevex.Photo.Library
{
	/// <summary>
	/// Pages through the chosen prints, one row each with thumbnail, size, copies, unit price and
	/// line total, and draws the overall copies and total beside the buttons. Next wraps to the
	/// first page after the last and is shown only when the prints overflow one page, as measured
	/// at the last resize.
	/// </summary>
	public class PreviewImages : RenderContainer
	{
		public event SimpleEventHandler OnComplete;

		ArrayList MyPrints = new ArrayList();
		Button MyNext = new Button();
		Button MyContinue = new Button();
		int MyPage;

		public PreviewImages()
		{
			Text = Language.Get("PreviewTitle");
			MyNext.Text = Language.Get("NextPage");
			MyNext.Symbol = Symbols.ArrowRight;
			MyContinue.Text = Language.Get("Continue");
			MyContinue.Symbol = Symbols.OK;
			MyContinue.Highlight = true;
			foreach (Button B in new Button[] { MyNext, MyContinue })
			{
				B.ButtonAlignment = ButtonAlignments.CenterLeft;
				B.Offset = Style.DefaultMargin;
				B.OnClick += new SimpleEventHandler(Button_OnClick);
				AddRenderControl(B);
			}
		}

		/// <summary>
		/// Takes the chosen prints afresh and shows the first page.
		/// </summary>
		public override void Refresh()
		{
			MyPrints = PrinterSettings.GetChosen();
			MyPage = 0;
			OnResize(null);
			base.Refresh();
		}

		int RowHeight
		{
			get { return Style.DefaultBarHeight * 2; }
		}

		int RowsPerPage
		{
			get { return Math.Max(1, (Height - Style.DefaultBarHeight * 3 - Style.DefaultMargin * 4) / RowHeight - 1); }
		}

		void Button_OnClick(object Sender)
		{
			if (Sender == MyContinue)
			{
				if (OnComplete != null) OnComplete(this);
				return;
			}
			MyPage++;
			if (MyPage * RowsPerPage >= MyPrints.Count) MyPage = 0;
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			int M = Style.DefaultMargin;
			int Top = Style.DefaultBarHeight + M * 2;
			for (int i = MyPage * RowsPerPage; i < Math.Min(MyPrints.Count, (MyPage + 1) * RowsPerPage); i++)
			{
				PrintChoice Choice = (PrintChoice)MyPrints[i];
				Rectangle R = new Rectangle(M, Top, Width - M * 2, RowHeight - M);
				Art.FillRoundRectangle(e.Graphics, Style.MenuBrush, R, 0.1f);
				Art.DrawImageInMiddle(e.Graphics, ImageCache.GetImage(PrintMedia.GetPrintFile(Choice.Filename), 256), new Rectangle(R.Left, R.Top, R.Height * 2, R.Height), M / 2);
				Art.DrawTextInMiddle(e.Graphics, Language.Get("PreviewLine", Choice.Size.GetName(), Choice.Copies, PrintMedia.Money(Choice.Size.Price)), R.Height * 0.4f, Style.TextBrush, new Rectangle(R.Left + R.Height * 2, R.Top, R.Width - R.Height * 5, R.Height));
				Art.DrawTextInMiddle(e.Graphics, PrintMedia.Money(Choice.Size.Price * Choice.Copies), R.Height * 0.4f, Style.SymbolBrush, new Rectangle(R.Right - R.Height * 3, R.Top, R.Height * 3, R.Height));
				Top += RowHeight;
			}
			Art.DrawTextInMiddle(e.Graphics, Language.Get("PreviewTotal", PrinterSettings.GetCopies(null, null), PrintMedia.Money(PrinterSettings.GetTotal(false))), Style.DefaultBarHeight * 0.7f, Style.SymbolBrush, new Rectangle(M, MyContinue.Bounds.Top, MyNext.Bounds.Left - M * 2, MyContinue.Height));
		}

		protected override void OnResize(EventArgs e)
		{
			int M = Style.DefaultMargin;
			int Row = Style.DefaultBarHeight * 3 / 2;
			int W = Math.Max(Width / 5, Row * 3);
			MyContinue.Bounds = new Rectangle(Width - W - M, Height - Row - M, W, Row);
			MyNext.Bounds = new Rectangle(Width - W * 2 - M * 2, Height - Row - M, W, Row);
			MyNext.Visible = MyPrints.Count > RowsPerPage;
			base.OnResize(e);
		}
	}
}
