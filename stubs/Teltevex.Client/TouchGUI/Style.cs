// Stand-in for the kiosk framework's look: sizes, colours (kept with Reg) and brushes.
using System.Drawing;
using System.Drawing.Drawing2D;
using Teltevex.Client.GUI;

namespace Teltevex.Client.TouchGUI
{
	public class Style
	{
		public static event SimpleEventHandler OnStyleChanged;

		public static int Corner = 10;
		public static int DefaultMargin = 10;
		public static int DefaultBarHeight = 40;

		public static Brush TextBrush;
		public static Brush MenuBrush;
		public static Brush HighlightBrush;
		public static Brush SymbolBrush;
		internal static Brush PanelBrush;

		static Style()
		{
			Changed();
		}

		static Color Read(string Name, Color Default)
		{
			string Value = Reg.Read("Style" + Name);
			return (Value == null) ? Default : Color.FromArgb(Tools.ToInt(Value));
		}

		static void Write(string Name, Color Value)
		{
			Reg.Write("Style" + Name, Value.ToArgb().ToString());
			Changed();
		}

		public static Color BackgroundColor
		{
			get { return Read("Background", Color.FromArgb(24, 40, 64)); }
			set { Write("Background", value); }
		}

		public static Color MenuColor
		{
			get { return Read("Menu", Color.FromArgb(52, 84, 128)); }
			set { Write("Menu", value); }
		}

		public static Color HighlightColor
		{
			get { return Read("Highlight", Color.FromArgb(230, 140, 30)); }
			set { Write("Highlight", value); }
		}

		public static Color TextColor
		{
			get { return Read("Text", Color.White); }
			set { Write("Text", value); }
		}

		public static Color SymbolColor
		{
			get { return Read("Symbol", Color.FromArgb(255, 230, 120)); }
			set { Write("Symbol", value); }
		}

		/// <summary>
		/// Rebuilds the brushes from the colours and tells every listener.
		/// </summary>
		static void Changed()
		{
			TextBrush = new SolidBrush(TextColor);
			MenuBrush = new SolidBrush(MenuColor);
			HighlightBrush = new SolidBrush(HighlightColor);
			SymbolBrush = new SolidBrush(SymbolColor);
			PanelBrush = new SolidBrush(Color.FromArgb(48, Color.White));
			if (OnStyleChanged != null) OnStyleChanged(null);
		}

		public static Font GetFont(float Size)
		{
			return new Font(FontFamily.GenericSansSerif, Size, GraphicsUnit.Pixel);
		}

		public static Brush GetForeBrush(int X, int Y, int Width, int Height)
		{
			return new LinearGradientBrush(new Rectangle(X, Y, System.Math.Max(Width, 1), System.Math.Max(Height, 1) + 1), HighlightColor, MenuColor, 90f);
		}

		public static void DrawLogo(Graphics g, Rectangle R, Image Logo)
		{
			Art.DrawImageInMiddle(g, Logo, R, 0);
		}

		/// <summary>
		/// Flat fills with the background colour; otherwise it fades down to black, and the title
		/// screen fades from a lighter top.
		/// </summary>
		public static void PaintBackground(Graphics g, int Width, int Height, bool Flat, bool Attract)
		{
			if (Flat || Width <= 0 || Height <= 0)
			{
				g.Clear(BackgroundColor);
				return;
			}
			Color Top = Attract ? MenuColor : BackgroundColor;
			using (Brush B = new LinearGradientBrush(new Rectangle(0, 0, Width, Height + 1), Top, Color.Black, 90f))
			{
				g.FillRectangle(B, 0, 0, Width, Height);
			}
		}
	}
}
