// Stand-in for the photo library's album editor screen: the page, the customer's photos under it and the tools.
using System;
using System.Drawing;
using System.Windows.Forms;
using Teltevex.Client;
using Teltevex.Client.GUI;
using Teltevex.Client.TouchGUI;
using Button = Teltevex.Client.TouchGUI.Button;

namespace Teltevex.Photo.Library
{
	/// <summary>
	/// A tap on the page selects the photo slot or text box under it; with a slot selected, a tap
	/// on one of the photos under the page puts that photo in it. The tools act on the selection.
	/// </summary>
	public class AlbumEditor : AlbumPreview
	{
		public event LayoutPhotoEditHandler OnLayoutPhotoEdit;
		public event LayoutPhotoEditHandler OnLayoutPhotoFrame;
		public event LayoutPhotoEditHandler OnLayoutPhotoBorder;
		public event LayoutTextEditHandler OnLayoutTextEdit;
		public event LayoutTextEditHandler OnLayoutTextColor;
		public event LayoutTextEditHandler OnLayoutTextFont;
		public event LayoutTextEditHandler OnLayoutTextFontSize;
		public event LayoutTextEditHandler OnLayoutTextBackColor;
		public event SimpleEventHandler OnLayoutPageBackColorEdit;
		public event SimpleEventHandler OnChangeAlbumCover;
		public event SimpleEventHandler OnSave;
		public Cover Cover;
		object MySelected;
		int MyStripStart;
		Rectangle MyStripArea;
		Button[] MyTools;
		Button MyMorePhotos = new Button();
		/// <summary>
		/// Tools 0-2 act on a photo, 3-7 on a text, the rest on the album.
		/// </summary>
		static string[] MyToolKeys = { "AlbumEditPhoto", "AlbumFrame", "EditBorder", "AlbumEditText", "LayoutTextColor", "LayoutFont", "LayoutFontSize", "LayoutTextBackColor", "AlbumPageBackColor", "AlbumChangeCover", "AlbumSave" };

		public AlbumEditor()
		{
			Text = Language.Get("AlbumEditorTitle");
			MyDone.Text = Language.Get("AlbumDone");
			MyPrint = false;
			MyTools = new Button[MyToolKeys.Length];
			for (int i = 0; i < MyTools.Length; i++)
			{
				MyTools[i] = new Button();
				MyTools[i].Text = Language.Get(MyToolKeys[i]);
				MyTools[i].Index = i;
				MyTools[i].OnClick += new SimpleEventHandler(Tool_OnClick);
				AddRenderControl(MyTools[i]);
			}
			MyMorePhotos.Symbol = Symbols.ArrowRight;
			MyMorePhotos.Offset = 6;
			MyMorePhotos.OnClick += new SimpleEventHandler(MyMorePhotos_OnClick);
			AddRenderControl(MyMorePhotos);
		}

		/// <summary>
		/// Reset empties every slot, or for a full album puts the session's photos in the slots in
		/// order; without Reset (a loaded album) the photos stay.
		/// </summary>
		public void Refresh(Layout NewLayout, bool NewFull, bool Reset)
		{
			int Next = 0;
			foreach (LayoutPage Page in NewLayout.Pages)
			{
				foreach (LayoutPhoto Photo in Page.Photos)
				{
					if (Reset) Photo.Filename = (NewFull && Next < Images.Count) ? Images.Get(Next++).Filename : null;
				}
			}
			NewLayout.HasFull = NewFull;
			Refresh(NewLayout, NewFull);
		}

		public void AddFrame(Frame NewFrame)
		{
			if (MySelected is LayoutPhoto) ((LayoutPhoto)MySelected).Frame = NewFrame;
			Invalidate();
		}

		/// <summary>
		/// Puts the border style on the selected photo, or on every photo of the album.
		/// </summary>
		public void ChangeBorder(PhotoStyles Border, bool All)
		{
			foreach (LayoutPage Page in CurrentLayout.Pages)
			{
				foreach (LayoutPhoto Photo in Page.Photos)
				{
					if (All || Photo == MySelected) Photo.Border = Border;
				}
			}
			Invalidate();
		}

		public void ChangeBackColor(Color Value, bool All, bool Left, bool Right)
		{
			ChangeBack(Value, All, Left, Right);
		}

		/// <summary>
		/// "" takes the picture away.
		/// </summary>
		public void ChangeBackImage(string Value, bool All, bool Left, bool Right)
		{
			ChangeBack(Value, All, Left, Right);
		}

		/// <summary>
		/// On every page (All) or the current one: Left is the left or top half of a double page,
		/// Right the right or bottom half; a single page has one background, which either changes.
		/// </summary>
		void ChangeBack(object Value, bool All, bool Left, bool Right)
		{
			foreach (LayoutPage Page in CurrentLayout.Pages)
			{
				if (!All && Page != CurrentPage) continue;
				for (int i = 0; i < 2; i++)
				{
					if (!((i == 0) ? Left || (Right && !Page.Double) : Right && Page.Double)) continue;
					if (Value is Color) Page.BackColor[i] = (Color)Value;
					else Page.BackImage[i] = (string)Value;
				}
			}
			Invalidate();
		}

		/// <summary>
		/// Onto the first inserted drive that takes it.
		/// </summary>
		public bool SaveToDrive(string Name, string CoverName)
		{
			foreach (string Drive in DriveMonitor.GetInsertedDrives())
			{
				if (AlbumFile.Save(CurrentLayout, CoverName, Drive, Name)) return true;
			}
			return false;
		}

		public bool SaveToHardDrive(string Name, string CoverName)
		{
			return AlbumFile.Save(CurrentLayout, CoverName, AppSettings.ContentFolder + "Saved Albums", Name);
		}

		protected override void Turned()
		{
			MySelected = null;
			ShowTools();
			base.Turned();
		}

		/// <summary>
		/// Only the tools for the selection show; editing needs a photo in the slot, and a cover
		/// can be changed when the album type has covers.
		/// </summary>
		void ShowTools()
		{
			LayoutPhoto Photo = MySelected as LayoutPhoto;
			Album Type = CurrentLayout.LoadedAlbum;
			for (int i = 0; i < MyTools.Length; i++)
			{
				MyTools[i].Visible = (i < 3) ? Photo != null && (i > 0 || Photo.Filename != null) : (i < 8) ? MySelected is LayoutText : (i != 9 || (Type != null && Type.Covers.Count > 0));
			}
			OnResize(null);
		}

		void Tool_OnClick(object Sender)
		{
			int Index = ((Button)Sender).Index;
			Delegate[] Handlers = { OnLayoutPhotoEdit, OnLayoutPhotoFrame, OnLayoutPhotoBorder, OnLayoutTextEdit, OnLayoutTextColor, OnLayoutTextFont, OnLayoutTextFontSize, OnLayoutTextBackColor, OnLayoutPageBackColorEdit, OnChangeAlbumCover, OnSave };
			if (Handlers[Index] != null) Handlers[Index].DynamicInvoke((Index < 8) ? MySelected : this);
		}

		void MyMorePhotos_OnClick(object Sender)
		{
			MyStripStart += MyStripArea.Width / MyStripArea.Height;
			if (MyStripStart >= Images.Count) MyStripStart = 0;
			Invalidate();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (CurrentLayout == null) return;
			Rectangle R = PageBounds;
			if (R.Contains(e.Location))
			{
				MySelected = null;
				foreach (LayoutPhoto Photo in CurrentPage.Photos) if (PrintAlbum.Place(Photo.Bounds, R).Contains(e.Location)) MySelected = Photo;
				foreach (LayoutText Text in CurrentPage.Texts) if (PrintAlbum.Place(Text.Bounds, R).Contains(e.Location)) MySelected = Text;
			}
			else if (MyStripArea.Contains(e.Location) && MySelected is LayoutPhoto)
			{
				int Index = MyStripStart + (e.X - MyStripArea.Left) / MyStripArea.Height;
				if (Index < Images.Count) ((LayoutPhoto)MySelected).Filename = Images.Get(Index).Filename;
			}
			else return;
			ShowTools();
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (CurrentLayout == null) return;
			if (MySelected != null)
			{
				Rectangle R = PrintAlbum.Place((MySelected is LayoutText) ? ((LayoutText)MySelected).Bounds : ((LayoutPhoto)MySelected).Bounds, PageBounds);
				R.Inflate(3, 3);
				using (Pen Line = new Pen(Style.HighlightColor, 4)) e.Graphics.DrawRectangle(Line, R);
			}
			int Side = MyStripArea.Height;
			for (int i = MyStripStart; i < Images.Count && (i - MyStripStart + 1) * Side <= MyStripArea.Width; i++)
			{
				Rectangle R = new Rectangle(MyStripArea.Left + (i - MyStripStart) * Side, MyStripArea.Top, Side - Style.DefaultMargin, Side);
				Art.FillRoundRectangle(e.Graphics, Style.MenuBrush, R, 0.1f);
				Art.DrawImageInMiddle(e.Graphics, ImageCache.GetImage(Images.Get(i).Filename, 200), R, Style.DefaultMargin / 2);
			}
		}

		/// <summary>
		/// The customer's photos in a strip under the page, the tools above Done.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			int M = Style.DefaultMargin, Bar = Style.DefaultBarHeight;
			MyStrip = Height / 6;
			base.OnResize(e);
			int Top = Bar + M * 2;
			foreach (Button B in MyTools)
			{
				if (!B.Visible) continue;
				B.Bounds = new Rectangle(MyDone.Bounds.Left, Top, MyDone.Width, Bar);
				Top += Bar + M / 2;
			}
			MyStripArea = new Rectangle(M, Height - MyStrip, MyDone.Bounds.Left - Bar - M * 3, MyStrip - M);
			MyMorePhotos.Bounds = new Rectangle(MyStripArea.Right + M, MyStripArea.Top + (MyStripArea.Height - Bar) / 2, Bar, Bar);
		}
	}
}
