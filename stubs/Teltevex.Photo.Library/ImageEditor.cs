// Stand-in for the photo library's photo editor screen: puts text and a frame on a photo.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Teltevex.Client;
using Teltevex.Client.GUI;
using Teltevex.Client.TouchGUI;
using Button = Teltevex.Client.TouchGUI.Button;

namespace Teltevex.Photo.Library
{
	public class ImageEditor : RenderContainer
	{
		public event SimpleEventHandler OnFrameChoice;
		public event SimpleEventHandler OnAddText;
		public event SimpleEventHandler OnComplete;
		Button MyAddText = new Button();
		Button MyFrameChoice = new Button();
		Button MyDone = new Button();
		PhotoImage MyPhoto;
		LayoutPhoto MySlot;
		/// <summary>
		/// The picture edited: a photo's edited copy once it has one, so editing goes on from it.
		/// </summary>
		string MySource;
		string MyText;
		Frame MyFrame;
		Rectangle MyArea;

		public ImageEditor()
		{
			Text = Language.Get("EditPhotoTitle");
			MyAddText.Text = Language.Get("EditText");
			MyFrameChoice.Text = Language.Get("EditFrame");
			MyDone.Text = Language.Get("EditDone");
			MyDone.Highlight = true;
			foreach (Button Button in new Button[] { MyAddText, MyFrameChoice, MyDone })
			{
				Button.OnClick += new SimpleEventHandler(Button_OnClick);
				AddRenderControl(Button);
			}
		}

		void Button_OnClick(object Sender)
		{
			SimpleEventHandler Event = (Sender == MyAddText) ? OnAddText : (Sender == MyFrameChoice) ? OnFrameChoice : OnComplete;
			if (Event != null) Event(this);
		}

		public void Refresh(int Index)
		{
			MyPhoto = Images.Get(Index);
			Start(null, PrintMedia.GetPrintFile(MyPhoto.Filename));
		}

		public void Refresh(LayoutPhoto Photo)
		{
			Start(Photo, Photo.Filename);
		}

		void Start(LayoutPhoto Slot, string Source)
		{
			MySlot = Slot;
			MySource = Source;
			MyText = null;
			MyFrame = null;
			Invalidate();
		}

		public void AddText(string Text)
		{
			MyText = Text;
			Invalidate();
		}

		public void AddFrame(Frame NewFrame)
		{
			MyFrame = NewFrame;
			Invalidate();
		}

		/// <summary>
		/// Writes the picture at full size with its text and frame: a photo's to its edit file, an
		/// album slot's to a new file that the slot then holds. Nothing added, nothing written.
		/// </summary>
		public void Save()
		{
			if ((MyText == null && MyFrame == null) || MySource == null) return;
			string Target = PrinterSettings.GetEditFile((MySlot == null) ? MyPhoto.Filename : DateTime.Now.Ticks + MySlot.Filename);
			Bitmap Edited;
			ImageFormat Format;
			using (Image Original = Image.FromStream(new MemoryStream(File.ReadAllBytes(MySource))))
			{
				Format = Original.RawFormat;
				Edited = new Bitmap(Original.Width, Original.Height);
				using (Graphics Canvas = Graphics.FromImage(Edited)) Draw(Canvas, Original, new Rectangle(0, 0, Edited.Width, Edited.Height));
			}
			Directory.CreateDirectory(Path.GetDirectoryName(Target));
			using (Edited) Edited.Save(Target, Format);
			if (MySlot != null) MySlot.Filename = Target;
			Start(MySlot, Target);
		}

		/// <summary>
		/// Loading a session's photos starts here: the frames are read again.
		/// </summary>
		public void UpdateTemplates()
		{
			Frame.Load();
		}

		/// <summary>
		/// The text sits in a dark band above the bottom, clear of a frame's border; the frame is
		/// stretched over the whole photo.
		/// </summary>
		void Draw(Graphics Canvas, Image Photo, Rectangle Area)
		{
			Canvas.DrawImage(Photo, Area);
			if (MyText != null)
			{
				Rectangle Band = new Rectangle(Area.Left + Area.Width / 10, Area.Bottom - Area.Height * 3 / 10, Area.Width * 8 / 10, Area.Height / 6);
				using (Brush Back = new SolidBrush(Color.FromArgb(150, Color.Black))) Canvas.FillRectangle(Back, Band);
				Art.DrawTextInMiddle(Canvas, MyText, Band.Height * 0.6f, Brushes.White, Band);
			}
			if (MyFrame != null) Canvas.DrawImage(ImageCache.GetImage(MyFrame.Filename, 1024), Area);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Image Photo = (MySource == null) ? null : ImageCache.GetImage(MySource, 1024);
			if (Photo == null) return;
			float Scale = Math.Min((float)MyArea.Width / Photo.Width, (float)MyArea.Height / Photo.Height);
			int W = (int)(Photo.Width * Scale);
			int H = (int)(Photo.Height * Scale);
			Draw(e.Graphics, Photo, new Rectangle(MyArea.Left + (MyArea.Width - W) / 2, MyArea.Top + (MyArea.Height - H) / 2, W, H));
		}

		protected override void OnResize(EventArgs e)
		{
			int M = Style.DefaultMargin;
			int Top = Style.DefaultBarHeight + M * 2;
			int Side = Math.Min((Height - Top - M * 3) / 3, 160);
			int Left = Width - Side - M;
			MyAddText.Bounds = new Rectangle(Left, Top, Side, Side);
			MyFrameChoice.Bounds = new Rectangle(Left, Top + Side + M, Side, Side);
			MyDone.Bounds = new Rectangle(Left, Top + (Side + M) * 2, Side, Side);
			MyArea = new Rectangle(M, Top, Left - M * 2, Height - Top - M);
			base.OnResize(e);
		}
	}
}
