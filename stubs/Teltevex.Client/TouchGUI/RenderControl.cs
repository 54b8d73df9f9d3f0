// Stand-in for the kiosk framework's light controls, drawn and tapped through their RenderContainer.
using System.Drawing;
using Teltevex.Client.GUI;

namespace Teltevex.Client.TouchGUI
{
	public class RenderControl
	{
		public event SimpleEventHandler OnClick;

		internal RenderContainer Container;
		internal bool Pressed;
		Rectangle MyBounds;
		bool MyVisible = true;
		string MyText = "";

		public Rectangle Bounds
		{
			get { return MyBounds; }
			set { Invalidate(); MyBounds = value; Invalidate(); }
		}

		public int Width
		{
			get { return MyBounds.Width; }
		}

		public int Height
		{
			get { return MyBounds.Height; }
		}

		public bool Visible
		{
			get { return MyVisible; }
			set { MyVisible = value; if (Container != null) Container.Invalidate(); }
		}

		public string Text
		{
			get { return MyText; }
			set { MyText = value; Invalidate(); }
		}

		public void Invalidate()
		{
			if (Container != null) Container.Invalidate(MyBounds);
		}

		/// <summary>
		/// Draws the control with (0, 0) at its top-left corner.
		/// </summary>
		public virtual void Render(Graphics Canvas)
		{
		}

		internal void Click()
		{
			if (OnClick != null) OnClick(this);
		}
	}

	public enum ButtonAlignments
	{
		Center,
		CenterLeft,
		Right,
		Bottom
	}

	public class Button : RenderControl
	{
		public Symbols Symbol = Symbols.None;
		public ButtonAlignments ButtonAlignment = ButtonAlignments.Center;
		/// <summary>
		/// Share of the height, in percent, kept for the text under the symbol; for CenterLeft the
		/// padding around the symbol in pixels.
		/// </summary>
		public int Offset;
		public bool Highlight;
		public int Index;

		public Button()
		{
		}

		/// <summary>
		/// A big button: the symbol above, the text in the lower third.
		/// </summary>
		public Button(string Text, Symbols Symbol, bool Highlight)
		{
			this.Text = Text;
			this.Symbol = Symbol;
			this.Highlight = Highlight;
			ButtonAlignment = ButtonAlignments.Bottom;
			Offset = 30;
		}

		public override void Render(Graphics Canvas)
		{
			Rectangle R = new Rectangle(0, 0, Width - 1, Height - 1);
			Art.FillRoundRectangle(Canvas, (Pressed || Highlight) ? Style.HighlightBrush : Style.MenuBrush, R, 0.15f);
			if (Pressed) Art.FillRoundRectangle(Canvas, Style.PanelBrush, R, 0.15f);
			if (Symbol == Symbols.None)
			{
				Art.DrawTextInCenter(Canvas, Text, System.Math.Min(Height * 0.4f, Style.DefaultBarHeight * 0.5f), Style.TextBrush, R);
				return;
			}
			RectangleF S;
			if (ButtonAlignment == ButtonAlignments.CenterLeft || Text.Length == 0)
			{
				S = new RectangleF(Offset, Offset, Height - Offset * 2, Height - Offset * 2);
				if (Text.Length == 0) S.X = (Width - S.Width) / 2;
				Art.DrawTextInMiddle(Canvas, Text, Height * 0.35f, Style.TextBrush, new Rectangle(Height, 0, Width - Height, Height));
			}
			else
			{
				int TextHeight = Height * Offset / 100;
				float Side = System.Math.Min(Width, Height - TextHeight) * 0.6f;
				S = new RectangleF((Width - Side) / 2, (Height - TextHeight - Side) / 2, Side, Side);
				Art.DrawTextInCenter(Canvas, Text, TextHeight * 0.4f, Style.TextBrush, new Rectangle(0, Height - TextHeight - Style.DefaultMargin / 2, Width, TextHeight));
			}
			using (System.Drawing.Drawing2D.GraphicsPath P = Art.GetSymbols(Symbol, S))
			{
				Canvas.FillPath(Style.SymbolBrush, P);
			}
		}
	}

	public class HelpText : RenderControl
	{
		public override void Render(Graphics Canvas)
		{
			Art.DrawTextInCenter(Canvas, Text, Style.DefaultBarHeight * 0.5f, Style.TextBrush, new Rectangle(0, 0, Width, Height));
		}
	}

	public class Progress : RenderControl
	{
		int MyPercent;

		public int Percent
		{
			get { return MyPercent; }
			set { MyPercent = value; Invalidate(); }
		}

		public override void Render(Graphics Canvas)
		{
			Rectangle R = new Rectangle(0, 0, Width - 1, Height - 1);
			Art.FillRoundRectangle(Canvas, Style.MenuBrush, R, 0.3f);
			R.Width = R.Width * System.Math.Max(0, System.Math.Min(100, MyPercent)) / 100;
			Art.FillRoundRectangle(Canvas, Style.HighlightBrush, R, 0.3f);
			Art.DrawTextInMiddle(Canvas, MyPercent + "%", Height * 0.6f, Style.TextBrush, new Rectangle(0, 0, Width, Height));
		}
	}
}
