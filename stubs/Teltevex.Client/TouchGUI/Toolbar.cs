// Stand-in for the kiosk framework's session toolbar: Back on the left, Exit on the right.
using System;
using System.Drawing;

namespace Teltevex.Client.TouchGUI
{
	public class Toolbar : RenderContainer
	{
		public event SimpleEventHandler OnBack;
		public event SimpleEventHandler OnExit;

		Button MyBack = new Button();
		Button MyExit = new Button();

		public Toolbar()
		{
			MyBack.Text = Language.Get("Back");
			MyBack.Symbol = GUI.Symbols.ArrowLeft;
			MyBack.ButtonAlignment = ButtonAlignments.CenterLeft;
			MyBack.OnClick += new SimpleEventHandler(MyBack_OnClick);
			MyExit.Text = Language.Get("Exit");
			MyExit.Symbol = GUI.Symbols.Cross;
			MyExit.ButtonAlignment = ButtonAlignments.CenterLeft;
			MyExit.OnClick += new SimpleEventHandler(MyExit_OnClick);
			AddRenderControl(MyBack);
			AddRenderControl(MyExit);
		}

		void MyBack_OnClick(object Sender)
		{
			if (OnBack != null) OnBack(this);
		}

		void MyExit_OnClick(object Sender)
		{
			if (OnExit != null) OnExit(this);
		}

		protected override void OnResize(EventArgs e)
		{
			int W = Math.Max(Width / 5, Height * 2);
			MyBack.Offset = Height / 5;
			MyExit.Offset = Height / 5;
			MyBack.Bounds = new Rectangle(0, 0, W, Height);
			MyExit.Bounds = new Rectangle(Width - W, 0, W, Height);
			base.OnResize(e);
		}
	}
}
