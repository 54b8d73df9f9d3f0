// Stand-in for the kiosk framework's yes/no prompts (exit confirmation, bad promotion code).
using System;
using System.Drawing;

namespace Teltevex.Client.TouchGUI
{
	public class YesNoContainer : RenderContainer
	{
		public event SimpleEventHandler OnYes;
		public event SimpleEventHandler OnNo;

		Button MyYes = new Button(Language.Get("Yes"), GUI.Symbols.OK, true);
		Button MyNo = new Button(Language.Get("No"), GUI.Symbols.Cross, false);
		HelpText MyQuestion = new HelpText();

		public YesNoContainer(string TitleKey, string QuestionKey)
		{
			Text = Language.Get(TitleKey);
			MyQuestion.Text = Language.Get(QuestionKey);
			MyYes.OnClick += new SimpleEventHandler(MyYes_OnClick);
			MyNo.OnClick += new SimpleEventHandler(MyNo_OnClick);
			AddRenderControl(MyQuestion);
			AddRenderControl(MyYes);
			AddRenderControl(MyNo);
		}

		void MyYes_OnClick(object Sender)
		{
			if (OnYes != null) OnYes(this);
		}

		void MyNo_OnClick(object Sender)
		{
			if (OnNo != null) OnNo(this);
		}

		protected override void OnResize(EventArgs e)
		{
			int M = Style.DefaultMargin;
			int Bar = Style.DefaultBarHeight;
			int ButtonSize = Math.Max(Math.Min((int)(Bar * 2.5), Height / 3), 1);
			InnerBounds = new Rectangle(M, M, Math.Max(Width - M * 2, 1), Math.Max(Height - M * 2, 1));
			MyQuestion.Bounds = new Rectangle(M * 2, Bar + M * 2, Math.Max(Width - M * 4, 1), Math.Max(Height - Bar - ButtonSize - M * 5, 1));
			MyYes.Bounds = new Rectangle(Width / 2 - M - ButtonSize, Height - M * 2 - ButtonSize, ButtonSize, ButtonSize);
			MyNo.Bounds = new Rectangle(Width / 2 + M, Height - M * 2 - ButtonSize, ButtonSize, ButtonSize);
			base.OnResize(e);
		}
	}

	public class ConfirmExitControl : YesNoContainer
	{
		public ConfirmExitControl() : base("ConfirmExitTitle", "ConfirmExitHelp")
		{
		}
	}

	public class BadCodeControl : YesNoContainer
	{
		public BadCodeControl() : base("BadCodeTitle", "BadCodeHelp")
		{
		}
	}
}
