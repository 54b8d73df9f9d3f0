// Stand-in for the photo library's album copies screen: fewer, more, continue; the count is Images.Copies.
using System;
using System.Drawing;
using Teltevex.Client;
using Teltevex.Client.GUI;
using Teltevex.Client.TouchGUI;

namespace Teltevex.Photo.Library
{
	public class PrintCopies : RenderContainer
	{
		public event SimpleEventHandler OnComplete;
		Button MyLess = new Button();
		Button MyMore = new Button();
		Button MyContinue = new Button(Language.Get("Continue"), Symbols.OK, true);
		HelpText MyCount = new HelpText();

		public PrintCopies()
		{
			Text = Language.Get("PrintCopiesTitle");
			MyLess.Text = "-";
			MyMore.Text = "+";
			MyLess.OnClick += new SimpleEventHandler(MyLess_OnClick);
			MyMore.OnClick += new SimpleEventHandler(MyMore_OnClick);
			MyContinue.OnClick += new SimpleEventHandler(MyContinue_OnClick);
			AddRenderControl(MyLess);
			AddRenderControl(MyCount);
			AddRenderControl(MyMore);
			AddRenderControl(MyContinue);
		}

		void Change(int By)
		{
			Images.Copies = Math.Max(1, Images.Copies + By);
			MyCount.Text = Language.Get("TotalCopies", Images.Copies);
		}

		void MyLess_OnClick(object Sender)
		{
			Change(-1);
		}

		void MyMore_OnClick(object Sender)
		{
			Change(1);
		}

		void MyContinue_OnClick(object Sender)
		{
			if (OnComplete != null) OnComplete(this);
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			if (Visible) Change(0);
			base.OnVisibleChanged(e);
		}

		protected override void OnResize(EventArgs e)
		{
			int Bar = Style.DefaultBarHeight;
			int Top = Height / 2 - Bar * 2;
			MyLess.Bounds = new Rectangle(Width / 2 - Bar * 5, Top, Bar * 2, Bar * 2);
			MyCount.Bounds = new Rectangle(Width / 2 - Bar * 3, Top, Bar * 6, Bar * 2);
			MyMore.Bounds = new Rectangle(Width / 2 + Bar * 3, Top, Bar * 2, Bar * 2);
			MyContinue.Bounds = new Rectangle(Width / 2 - Bar * 5 / 4, Top + Bar * 3, Bar * 5 / 2, Bar * 5 / 2);
			base.OnResize(e);
		}
	}
}
