// Stand-in for the photo library's photo print agreement screen: the order, prices, promotion and order id.
using System;
using System.Drawing;
using System.Windows.Forms;
using Teltevex.Client;
using Teltevex.Client.GUI;
using Teltevex.Client.TouchGUI;
using Button = Teltevex.Client.TouchGUI.Button;

namespace Teltevex.Photo.Library
{
	public class PrintPhotoAgreement : RenderContainer
	{
		public event SimpleEventHandler OnComplete;

		/// <summary>
		/// PrinterSettings.PromotionPercent comes off the total.
		/// </summary>
		public bool HasPromotion;

		Button MyAgree = new Button(Language.Get("PrintAgreementComplete"), Symbols.OK, true);

		public PrintPhotoAgreement()
		{
			Text = Language.Get("PrintAgreementTitle");
			MyAgree.OnClick += new SimpleEventHandler(MyAgree_OnClick);
			AddRenderControl(MyAgree);
		}

		void MyAgree_OnClick(object Sender)
		{
			if (OnComplete != null) OnComplete(this);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			int Bar = Style.DefaultBarHeight;
			Rectangle Box = new Rectangle(Bar * 2, Bar * 3, Width - Bar * 4, Math.Max(MyAgree.Bounds.Top - Bar * 5, 1));
			Art.FillRoundRectangle(e.Graphics, Style.MenuBrush, Box, 0.05f);
			Box.Inflate(-Style.DefaultMargin, -Style.DefaultMargin);
			Art.DrawTextInBox(e.Graphics, PrintMedia.GetOrderText(null, HasPromotion), Bar * 0.6f, Style.TextBrush, Box);
			Art.DrawTextInCenter(e.Graphics, Language.Get("PrintAgreement3", PrintMedia.CurrentOrderId), Bar * 0.5f, Style.TextBrush, new Rectangle(Bar, Box.Bottom + Style.DefaultMargin, Width - Bar * 2, Bar * 2));
		}

		protected override void OnResize(EventArgs e)
		{
			int Bar = Style.DefaultBarHeight;
			int Size = Bar * 5 / 2;
			InnerBounds = new Rectangle(Bar, Bar, Math.Max(Width - Bar * 2, 1), Math.Max(Height - Bar * 2, 1));
			MyAgree.Bounds = new Rectangle((Width - Size) / 2, Height - Bar - Style.DefaultMargin - Size, Size, Size);
			base.OnResize(e);
		}
	}
}
