// Stand-in for the kiosk framework's drawing helpers.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Teltevex.Client.TouchGUI;

namespace Teltevex.Client.GUI
{
	public class Art
	{
		/// <summary>
		/// Top-left, wrapping.
		/// </summary>
		public static StringFormat SFormat = new StringFormat();
		/// <summary>
		/// Centred across, wrapping.
		/// </summary>
		public static StringFormat SCFormat = new StringFormat() { Alignment = StringAlignment.Center };
		static StringFormat MyCenterFormat = new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
		static StringFormat MyMiddleFormat = new StringFormat(StringFormatFlags.NoWrap) { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter };

		/// <summary>
		/// Scales the image to fit inside the rectangle less the margin, keeping its shape.
		/// </summary>
		public static void DrawImageInMiddle(Graphics g, Image Img, Rectangle R, int Margin)
		{
			if (Img == null) return;
			R.Inflate(-Margin, -Margin);
			float Scale = Math.Min((float)R.Width / Img.Width, (float)R.Height / Img.Height);
			int W = (int)(Img.Width * Scale);
			int H = (int)(Img.Height * Scale);
			if (W <= 0 || H <= 0) return;
			g.DrawImage(Img, R.Left + (R.Width - W) / 2, R.Top + (R.Height - H) / 2, W, H);
		}

		public static void DrawTextInBox(Graphics g, string Text, float Size, Brush B, Rectangle R)
		{
			DrawText(g, Text, Size, B, R, SFormat);
		}

		public static void DrawTextInCenter(Graphics g, string Text, float Size, Brush B, Rectangle R)
		{
			DrawText(g, Text, Size, B, R, MyCenterFormat);
		}

		/// <summary>
		/// One line, centred both ways, cut with an ellipsis when too long.
		/// </summary>
		public static void DrawTextInMiddle(Graphics g, string Text, float Size, Brush B, Rectangle R)
		{
			DrawText(g, Text, Size, B, R, MyMiddleFormat);
		}

		/// <summary>
		/// Text that does not fit is drawn smaller, so no word is broken and no line is cut.
		/// </summary>
		static void DrawText(Graphics g, string Text, float Size, Brush B, Rectangle R, StringFormat Format)
		{
			if (String.IsNullOrEmpty(Text) || Size < 1 || R.Width <= 0 || R.Height <= 0) return;
			bool Wrap = (Format.FormatFlags & StringFormatFlags.NoWrap) == 0;
			for (int Try = 0; ; Try++)
			{
				using (Font F = Style.GetFont(Size))
				{
					float Widest = 0;
					foreach (string Word in Wrap ? Text.Split(' ', '\n') : new string[] { Text }) Widest = Math.Max(Widest, g.MeasureString(Word, F).Width);
					float Scale = Math.Min(R.Width / Math.Max(Widest, 1), R.Height / Math.Max(g.MeasureString(Text, F, Wrap ? R.Width : 100000, Format).Height, 1));
					if (Scale >= 1 || Try == 5 || Size * Scale < 4)
					{
						g.DrawString(Text, F, B, R, Format);
						return;
					}
					Size *= Scale * 0.95f;
				}
			}
		}

		/// <summary>
		/// Roundness is the corner radius as a share of the shorter side.
		/// </summary>
		public static void FillRoundRectangle(Graphics g, Brush B, Rectangle R, float Roundness)
		{
			if (R.Width <= 0 || R.Height <= 0) return;
			float D = Math.Max(1, Math.Min(R.Width, R.Height) * Roundness * 2);
			using (GraphicsPath P = new GraphicsPath())
			{
				P.AddArc(R.Left, R.Top, D, D, 180, 90);
				P.AddArc(R.Right - D, R.Top, D, D, 270, 90);
				P.AddArc(R.Right - D, R.Bottom - D, D, D, 0, 90);
				P.AddArc(R.Left, R.Bottom - D, D, D, 90, 90);
				P.CloseFigure();
				g.FillPath(B, P);
			}
		}

		/// <summary>
		/// Each symbol is one or more outlines on a 10 by 10 grid, scaled into the rectangle.
		/// </summary>
		public static GraphicsPath GetSymbols(Symbols Symbol, RectangleF R)
		{
			GraphicsPath P = new GraphicsPath();
			float[][] Shapes = MyShapes[(int)Symbol];
			foreach (float[] Shape in Shapes)
			{
				PointF[] Points = new PointF[Shape.Length / 2];
				for (int i = 0; i < Points.Length; i++)
				{
					Points[i] = new PointF(R.Left + Shape[i * 2] * R.Width / 10, R.Top + Shape[i * 2 + 1] * R.Height / 10);
				}
				P.AddPolygon(Points);
			}
			return P;
		}

		static float[] MyRight = { 1, 3, 5, 3, 5, 0, 10, 5, 5, 10, 5, 7, 1, 7 };
		static float[] MyLeft = { 9, 3, 5, 3, 5, 0, 0, 5, 5, 10, 5, 7, 9, 7 };
		static float[][][] MyShapes = {
			new float[0][],
			new float[][] { new float[] { 3, 9, 3, 5, 0, 5, 5, 0, 10, 5, 7, 5, 7, 9 } },
			new float[][] { new float[] { 0, 9, 1, 10, 7, 4, 6, 3 }, new float[] { 8, 0, 8.6f, 1.4f, 10, 2, 8.6f, 2.6f, 8, 4, 7.4f, 2.6f, 6, 2, 7.4f, 1.4f } },
			new float[][] { new float[] { 2, 0, 8, 5, 2, 10 } },
			new float[][] { new float[] { 5, 0, 9, 3, 5, 6, 5, 4, 2, 4, 2, 8, 8, 8, 8, 7, 10, 7, 10, 10, 0, 10, 0, 2, 5, 2 } },
			new float[][] { MyRight },
			new float[][] { new float[] { 0, 0, 8, 0, 10, 2, 10, 10, 0, 10 }, new float[] { 2, 0, 7, 0, 7, 3, 2, 3 } },
			new float[][] { new float[] { 10, 0, 10, 7, 4, 7, 4, 10, 0, 5.5f, 4, 1, 4, 4, 7, 4, 7, 0 } },
			new float[][] { MyRight },
			new float[][] { MyLeft },
			new float[][] { new float[] { 0, 5, 2, 3, 4, 6, 8, 1, 10, 3, 4, 10 } },
			new float[][] { new float[] { 0, 2, 2, 0, 5, 3, 8, 0, 10, 2, 7, 5, 10, 8, 8, 10, 5, 7, 2, 10, 0, 8, 3, 5 } }
		};
	}

	/// <summary>
	/// The order here is the order of Art's outlines.
	/// </summary>
	public enum Symbols
	{
		None,
		UpGreen,
		MagicWand,
		Right,
		Reload,
		LargeRightArrow,
		FloppyDisk,
		Return,
		ArrowRight,
		ArrowLeft,
		OK,
		Cross
	}
}
