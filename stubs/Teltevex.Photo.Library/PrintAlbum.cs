// Stand-in for the photo library's album page drawing, shared by the editor, the preview and printing.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Teltevex.Photo.Library
{
	public class PrintAlbum
	{
		static string[] MySizes = { "xsmall", "small", "medium", "large", "xlarge" };
		static float[] MyScales = { 0.035f, 0.05f, 0.065f, 0.085f, 0.11f };

		/// <summary>
		/// The page in cm as it prints: a double page is two pages across the fold.
		/// </summary>
		public static SizeF PageSize(Layout Album, LayoutPage Page)
		{
			int Across = (Page.Double && Album.Fold == AlbumFolds.Vertical) ? 2 : 1;
			int Down = (Page.Double && Album.Fold == AlbumFolds.Horizontal) ? 2 : 1;
			return new SizeF((float)Album.Width * Across, (float)Album.Height * Down);
		}

		/// <summary>
		/// The largest rectangle of that shape in the middle of Area.
		/// </summary>
		public static Rectangle Fit(SizeF Size, Rectangle Area)
		{
			float Scale = Math.Min(Area.Width / Size.Width, Area.Height / Size.Height);
			int W = (int)(Size.Width * Scale), H = (int)(Size.Height * Scale);
			return new Rectangle(Area.Left + (Area.Width - W) / 2, Area.Top + (Area.Height - H) / 2, W, H);
		}

		/// <summary>
		/// The part of R at a place given in fractions of R.
		/// </summary>
		public static Rectangle Place(RectangleF Part, Rectangle R)
		{
			return new Rectangle(R.Left + (int)(Part.X * R.Width), R.Top + (int)(Part.Y * R.Height), (int)(Part.Width * R.Width), (int)(Part.Height * R.Height));
		}

		/// <summary>
		/// Draws the page into R: each half's background colour and picture, the photos in their
		/// border style with their frame, then the texts. Pictures are read at ImageSize pixels.
		/// Print leaves out empty slots and the outlines of the text boxes.
		/// </summary>
		public static void DrawPage(Graphics g, Layout Album, LayoutPage Page, Rectangle R, int ImageSize, bool Print)
		{
			bool Vertical = Album.Fold == AlbumFolds.Vertical;
			for (int i = 0; i < (Page.Double ? 2 : 1); i++)
			{
				Rectangle Half = Page.Double ? Place(Vertical ? new RectangleF(i * 0.5f, 0, 0.5f, 1) : new RectangleF(0, i * 0.5f, 1, 0.5f), R) : R;
				using (Brush B = new SolidBrush(Page.BackColor[i].IsEmpty ? Color.White : Page.BackColor[i])) g.FillRectangle(B, Half);
				if (!String.IsNullOrEmpty(Page.BackImage[i])) DrawCropped(g, ImageCache.GetImage(Page.BackImage[i], ImageSize), Half);
			}
			foreach (LayoutPhoto Photo in Page.Photos)
			{
				Rectangle P = Place(Photo.Bounds, R);
				Image Img = (Photo.Filename == null) ? null : ImageCache.GetImage(Photo.Filename, ImageSize);
				if (Img == null && Print) continue;
				RenderPhotoStyle(g, Photo.Border, Img, P, Math.Max(1, Math.Min(P.Width, P.Height) / 20), Print ? 100 : 75, Print);
				if (Photo.Frame != null && !String.IsNullOrEmpty(Photo.Frame.Filename))
				{
					Image Frame = ImageCache.GetImage(Photo.Frame.Filename, ImageSize);
					if (Frame != null) g.DrawImage(Frame, P);
				}
			}
			// Text sizes follow the single page, so a double page keeps the same letters.
			float Unit = Math.Min(R.Width / (Page.Double && Vertical ? 2 : 1), R.Height / (Page.Double && !Vertical ? 2 : 1));
			foreach (LayoutText Text in Page.Texts)
			{
				Rectangle T = Place(Text.Bounds, R);
				if (Text.FillColor.A > 0) using (Brush B = new SolidBrush(Text.FillColor)) g.FillRectangle(B, T);
				if (!Print) using (Pen Line = new Pen(Color.Gray) { DashStyle = DashStyle.Dash }) g.DrawRectangle(Line, T);
				int SizeIndex = Array.IndexOf(MySizes, Text.FontSize);
				using (Font F = new Font(String.IsNullOrEmpty(Text.FontName) ? FontFamily.GenericSansSerif.Name : Text.FontName, Math.Max(1, Unit * MyScales[(SizeIndex < 0) ? 2 : SizeIndex]), GraphicsUnit.Pixel))
				using (Brush B = new SolidBrush(Text.TextColor.IsEmpty ? Color.Black : Text.TextColor))
				using (StringFormat S = new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
				{
					g.DrawString(Text.Text, F, B, T, S);
				}
			}
		}

		/// <summary>
		/// Fills R with the middle of the picture, keeping its shape.
		/// </summary>
		static void DrawCropped(Graphics g, Image Img, Rectangle R)
		{
			if (Img == null || R.Width <= 0 || R.Height <= 0) return;
			float Scale = Math.Max((float)R.Width / Img.Width, (float)R.Height / Img.Height);
			float W = R.Width / Scale, H = R.Height / Scale;
			g.DrawImage(Img, R, new RectangleF((Img.Width - W) / 2, (Img.Height - H) / 2, W, H), GraphicsUnit.Pixel);
		}

		/// <summary>
		/// Draws the photo in R in the style: padding leaves Padding pixels round it, a border is a
		/// line round it, a shadow falls right and down. Without a photo a grey sample stands in
		/// (nothing when printing).
		/// </summary>
		public static void RenderPhotoStyle(Graphics g, PhotoStyles Style, Image Photo, Rectangle R, int Padding, int Quality, bool Print)
		{
			if (Photo == null && Print) return;
			g.InterpolationMode = (Quality >= 100) ? InterpolationMode.HighQualityBicubic : InterpolationMode.Bilinear;
			int Side = Math.Min(R.Width, R.Height);
			int Line = Math.Max(2, Side / ((Style == PhotoStyles.ThickBlackBorder || Style == PhotoStyles.ThickWhiteBorder) ? 20 : 60));
			Rectangle Inner = R;
			switch (Style)
			{
				case PhotoStyles.MediumPaddingWithNoBorder:
					Inner.Inflate(-Padding, -Padding);
					break;
				case PhotoStyles.ThinBlackBorder:
				case PhotoStyles.ThickBlackBorder:
				case PhotoStyles.ThinWhiteBorder:
				case PhotoStyles.ThickWhiteBorder:
					bool Black = Style == PhotoStyles.ThinBlackBorder || Style == PhotoStyles.ThickBlackBorder;
					g.FillRectangle(Black ? Brushes.Black : Brushes.White, R);
					if (!Black) g.DrawRectangle(Pens.Silver, R.Left, R.Top, R.Width - 1, R.Height - 1);
					Inner.Inflate(-Line, -Line);
					break;
				case PhotoStyles.DropShadow:
					Line = Math.Max(2, Side / 30);
					Inner = new Rectangle(R.Left, R.Top, R.Width - Line, R.Height - Line);
					using (Brush Shadow = new SolidBrush(Color.FromArgb(110, Color.Black))) g.FillRectangle(Shadow, R.Left + Line, R.Top + Line, Inner.Width, Inner.Height);
					break;
			}
			if (Photo == null) g.FillRectangle(Brushes.Gainsboro, Inner);
			else DrawCropped(g, Photo, Inner);
		}
	}
}
