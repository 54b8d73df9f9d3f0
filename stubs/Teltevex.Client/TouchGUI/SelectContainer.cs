// Stand-in for the kiosk framework's choice screen: one button per choice.
using System;
using System.Collections;
using System.Drawing;

namespace Teltevex.Client.TouchGUI
{
	public class SelectContainer : RenderContainer
	{
		public event SimpleEventHandler OnComplete;

		ArrayList MyButtons = new ArrayList();
		HelpText MyHelp = new HelpText();
		string[] MyChoices = new string[0];
		string MyValue;

		public SelectContainer()
		{
			AddRenderControl(MyHelp);
		}

		public string Help
		{
			get { return MyHelp.Text; }
			set { MyHelp.Text = value; }
		}

		/// <summary>
		/// The choice last tapped, as it was given to SetChoice.
		/// </summary>
		public string Value
		{
			get { return MyValue; }
		}

		/// <summary>
		/// A choice that starts with "~" is shown as the language entry named by the rest.
		/// </summary>
		public void SetChoice(string[] Choices)
		{
			MyChoices = Choices;
			while (MyButtons.Count < Choices.Length)
			{
				Button B = new Button();
				B.Index = MyButtons.Count;
				B.OnClick += new SimpleEventHandler(B_OnClick);
				AddRenderControl(B);
				MyButtons.Add(B);
			}
			for (int i = 0; i < MyButtons.Count; i++)
			{
				Button B = (Button)MyButtons[i];
				B.Visible = i < Choices.Length;
				if (B.Visible) B.Text = Choices[i].StartsWith("~") ? Language.Get(Choices[i].Substring(1)) : Choices[i];
			}
			OnResize(null);
		}

		void B_OnClick(object Sender)
		{
			MyValue = MyChoices[((Button)Sender).Index];
			if (OnComplete != null) OnComplete(this);
		}

		protected override void OnResize(EventArgs e)
		{
			int M = Style.DefaultMargin;
			int Bar = Style.DefaultBarHeight;
			MyHelp.Bounds = new Rectangle(M, Bar + M * 2, Width - M * 2, Bar * 2);
			int Top = Bar * 3 + M * 3;
			int H = Math.Min((int)(Bar * 1.5), (Height - Top) / Math.Max(MyChoices.Length, 1) - M);
			for (int i = 0; i < MyChoices.Length; i++)
			{
				((Button)MyButtons[i]).Bounds = new Rectangle(Width / 4, Top + i * (H + M), Width / 2, H);
			}
			base.OnResize(e);
		}
	}
}
