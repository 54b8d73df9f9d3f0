// Stand-in for the photo library's CD agreement screen: what will be burnt, on how many discs, at what price.
using System;
using System.Drawing;
using Teltevex.Client;
using Teltevex.Client.TouchGUI;

namespace Teltevex.Photo.Library
{
	public class CDBurnAgreement : RenderContainer
	{
		public event SimpleEventHandler OnComplete;
		HelpText MyHelp = new HelpText();
		Button MyAgree = new Button();

		public CDBurnAgreement()
		{
			Text = Language.Get("CDBurnAgreementTitle");
			MyAgree.Text = Language.Get("CDBurnAgree");
			MyAgree.Highlight = true;
			MyAgree.OnClick += new SimpleEventHandler(MyAgree_OnClick);
			AddRenderControl(MyHelp);
			AddRenderControl(MyAgree);
		}

		/// <summary>
		/// Discs are counted as the burner counts them: 660 MB each, filled in order.
		/// </summary>
		public override void Refresh()
		{
			int CDs = Images.GetBurnCDs(660);
			double Price = PrinterSettings.CDBurnPrice;
			string Cost = (Price > 0) ? Language.Get("CDBurnAgreementPrice", PrintMedia.Money(Price), PrintMedia.Money(Price * CDs)) : Language.Get("Free");
			MyHelp.Text = Language.Get("TotalPhotos", Images.CountBurn) + "\n" + Language.Get("TotalCds", CDs) + "\n" + Cost + "\n\n" + Language.Get("CDBurnAgreementHelp");
			base.Refresh();
		}

		void MyAgree_OnClick(object Sender)
		{
			if (OnComplete != null) OnComplete(this);
		}

		protected override void OnResize(EventArgs e)
		{
			int M = Style.DefaultMargin;
			int Bar = Style.DefaultBarHeight;
			InnerBounds = new Rectangle(Width / 8, Height / 6, Width * 3 / 4, Height * 2 / 3);
			MyHelp.Bounds = new Rectangle(InnerBounds.Left + M, InnerBounds.Top + Bar + M * 2, InnerBounds.Width - M * 2, InnerBounds.Height - Bar * 4 - M * 4);
			MyAgree.Bounds = new Rectangle(InnerBounds.Right - Bar * 3 - M, InnerBounds.Bottom - Bar * 3 - M, Bar * 3, Bar * 3);
			base.OnResize(e);
		}
	}
}
