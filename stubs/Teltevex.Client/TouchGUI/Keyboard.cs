// Stand-in for the kiosk framework's on-screen keyboards: each key goes out through Key.OnSendKey.
using System;
using System.Collections;
using System.Drawing;

namespace Teltevex.Client.TouchGUI
{
	public class Keyboard : RenderContainer
	{
		ArrayList MyRows = new ArrayList();
		Hashtable MyKeys = new Hashtable();
		Button MyEnter;
		bool MyShift;

		/// <summary>
		/// True: the Enter key finishes the entry and is labelled so.
		/// </summary>
		public bool SingleLine
		{
			get { return MyEnter.Text == Language.Get("KeyDone"); }
			set { MyEnter.Text = Language.Get(value ? "KeyDone" : "KeyEnter"); }
		}

		public Keyboard() : this(new string[] { "1234567890", "qwertyuiop", "asdfghjkl@", "zxcvbnm.-_" }, true)
		{
		}

		protected Keyboard(string[] Rows, bool Letters)
		{
			foreach (string Row in Rows)
			{
				ArrayList Keys = new ArrayList();
				foreach (char C in Row) Keys.Add(AddKey((C == ' ') ? Language.Get("KeySpace") : C.ToString(), C.ToString()));
				MyRows.Add(Keys);
			}
			ArrayList Last = new ArrayList();
			if (Letters)
			{
				Last.Add(AddKey(Language.Get("KeyShift"), "Shift"));
				Last.Add(AddKey(Language.Get("KeySpace"), " "));
			}
			Last.Add(AddKey(Language.Get("KeyBackspace"), "{BACKSPACE}"));
			MyEnter = AddKey(Language.Get("KeyEnter"), "{ENTER}");
			Last.Add(MyEnter);
			MyRows.Add(Last);
		}

		Button AddKey(string Text, string Send)
		{
			Button Key = new Button();
			Key.Text = Text;
			Key.Highlight = Send.Length > 1;
			Key.OnClick += new SimpleEventHandler(Key_OnClick);
			AddRenderControl(Key);
			MyKeys[Key] = Send;
			return Key;
		}

		void Key_OnClick(object Sender)
		{
			string Send = (string)MyKeys[Sender];
			if (Send == "Shift")
			{
				MyShift = !MyShift;
				foreach (DictionaryEntry Entry in MyKeys)
				{
					string Value = (string)Entry.Value;
					if (Value.Length == 1 && Value != " ") ((Button)Entry.Key).Text = MyShift ? Value.ToUpper() : Value;
				}
				return;
			}
			if (Send.Length == 1 && MyShift) Send = Send.ToUpper();
			// SendKeys under Mono types the unshifted key of a symbol, and "{+}" not at all: the
			// keys' shifted symbols go as Shift ("+") and the key under them on a US layout.
			int Shifted = "@_+".IndexOf(Send);
			if (Send.Length == 1 && Shifted >= 0) Send = "+" + "2-="[Shifted];
			Client.Key.Send(Send);
		}

		protected override void OnResize(EventArgs e)
		{
			int M = Style.DefaultMargin / 2;
			int H = (Height - M) / MyRows.Count;
			for (int r = 0; r < MyRows.Count; r++)
			{
				ArrayList Keys = (ArrayList)MyRows[r];
				int W = (Width - M) / Math.Max(Keys.Count, 10);
				int Left = (Width - W * Keys.Count) / 2;
				for (int k = 0; k < Keys.Count; k++)
				{
					((Button)Keys[k]).Bounds = new Rectangle(Left + W * k + M, H * r + M, W - M, H - M);
				}
			}
			base.OnResize(e);
		}
	}

	public class NumericKeyboard : Keyboard
	{
		public NumericKeyboard() : base(new string[] { "123", "456", "789", "0+ " }, false)
		{
		}
	}
}
