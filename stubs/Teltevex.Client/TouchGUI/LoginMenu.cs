// Stand-in for the kiosk framework's PIN pad: digits, Clear and OK; OK raises OnPin.
using System;
using System.Drawing;
using System.Windows.Forms;
using Teltevex.Client.GUI;

namespace Teltevex.Client.TouchGUI
{
	public class LoginMenu : RenderContainer
	{
		public event SimpleEventHandler OnPin;

		/// <summary>
		/// A second accepted PIN that the owner of the pad works out, such as one from a receipt.
		/// </summary>
		public string CalcPin;

		string MyPin = "";
		Button[] MyKeys = new Button[12];

		public LoginMenu()
		{
			Text = Language.Get("EnterPin");
			string[] Keys = { "1", "2", "3", "4", "5", "6", "7", "8", "9", Language.Get("KeyClear"), "0", Language.Get("KeyOK") };
			for (int i = 0; i < Keys.Length; i++)
			{
				MyKeys[i] = new Button();
				MyKeys[i].Text = Keys[i];
				MyKeys[i].Index = i;
				MyKeys[i].Highlight = (i == 11);
				MyKeys[i].OnClick += new SimpleEventHandler(Key_OnClick);
				AddRenderControl(MyKeys[i]);
			}
		}

		public string Pin
		{
			get { return MyPin; }
			set { MyPin = value ?? ""; Invalidate(); }
		}

		void Key_OnClick(object Sender)
		{
			int Index = ((Button)Sender).Index;
			if (Index == 9) Pin = "";
			else if (Index == 11)
			{
				if (OnPin != null) OnPin(this);
			}
			else Pin = MyPin + ((Button)Sender).Text;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Art.DrawTextInMiddle(e.Graphics, new string('*', MyPin.Length), Style.DefaultBarHeight * 0.8f, Style.SymbolBrush, new Rectangle(0, Style.DefaultBarHeight + Style.DefaultMargin * 2, Width, Style.DefaultBarHeight));
		}

		protected override void OnResize(EventArgs e)
		{
			int M = Style.DefaultMargin;
			int Top = Style.DefaultBarHeight * 2 + M * 3;
			int Size = Math.Max(Math.Min((Height - Top) / 4, Width / 3) - M, 1);
			int Left = (Width - (Size + M) * 3) / 2;
			for (int i = 0; i < MyKeys.Length; i++)
			{
				MyKeys[i].Bounds = new Rectangle(Left + (i % 3) * (Size + M), Top + (i / 3) * (Size + M), Size, Size);
			}
			base.OnResize(e);
		}
	}
}
