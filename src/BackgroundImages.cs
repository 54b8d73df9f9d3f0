namespace Teltevex.PhotosLive
{
	using System;
	using System.Collections;
    using System.Drawing;
	using System.IO;
    using System.Windows.Forms;
	using System.Threading;

	using Teltevex.Client;
	using Teltevex.Client.GUI;
	using Teltevex.Client.TouchGUI;
	using Teltevex.Photo.Library;
	using ThreadSafe = Teltevex.Client.GUI.ThreadSafe;

    /// <summary>
    /// BackgroundImages allows the user to select a specific image for the Photo Album background.
    /// </summary>
	class BackgroundImages : RenderContainer
	{
		new public event SimpleEventHandler OnComplete;

		Teltevex.Client.TouchGUI.Button Next = new Teltevex.Client.TouchGUI.Button();
		Teltevex.Client.TouchGUI.Button Previous = new Teltevex.Client.TouchGUI.Button();

		int Page = 0;
		int Pages = 1;

		int GrabIndex = -1;
		bool Paging = false;

		bool Grab = false;
		bool Loading = true;
		Hashtable Loaded = new Hashtable();

		System.Threading.Timer MyTimer;
		string[] MyBackgrounds = null;

		public BackgroundImages()
		{
			Text = Language.Get( "AlbumPageBackColor" );

			// Collect the available background images
			ArrayList Al = new ArrayList();

			// Check if backgrounds folder exists
			if( Directory.Exists( AppSettings.ContentFolder + "Backgrounds" + Path.DirectorySeparatorChar ) )
			{
				// There are various file types which could be selected as the background
				string[] Exts = new string[] {	"*.bmp",
												"*.gif",
												"*.tif",
												"*.tiff",
												"*.jpg",
												"*.jpeg",
												"*.png" };

				for( int i = 0; i < Exts.Length; i++ )
				{
					// GetFiles matches one pattern per call, and "*.tif" also matches ".tiff" files,
					// so a file already listed is not added again.
					MyBackgrounds = Directory.GetFiles( AppSettings.ContentFolder + "Backgrounds" + Path.DirectorySeparatorChar, Exts[i] );

					// Add each item to the Arraylist
					for( int i2 = 0; i2 < MyBackgrounds.Length; i2++ )
						if( !Al.Contains( MyBackgrounds[i2] ) )
							Al.Add( MyBackgrounds[i2] );
				}
			}

			// Convert the arraylist to a normal array
			MyBackgrounds = new string[ Al.Count ];
			for( int i = 0; i < MyBackgrounds.Length; i++ )
				MyBackgrounds[i] = (string)Al[i];

			AddRenderControl( Next );
			Next.Symbol = Symbols.ArrowRight;
			Next.Offset = 6;
			Next.ButtonAlignment = ButtonAlignments.CenterLeft;
			Next.OnClick += new SimpleEventHandler( Next_OnClick );

			AddRenderControl( Previous );
			Previous.Symbol = Symbols.ArrowLeft;
			Previous.Offset = 6;
			Previous.ButtonAlignment = ButtonAlignments.CenterLeft;
			Previous.OnClick += new SimpleEventHandler( Previous_OnClick );

			Loaded.Add( 0, null );
		}

		private void Previous_OnClick( object Sender )
		{
			// Change to previous page only if currently paging
			if( Paging )
			{
				--Page;
				// Paging wraps around, so pressing Previous on the first page shows the last page.
				if( Page < 0 )
					Page = Pages - 1;

				// Show loading state for the current page if not yet shown
				if( !Loaded.ContainsKey( Page ) )
				{
					Loading = true;
					Loaded.Add( Page, null );
				}

				Invalidate();
			}
		}

		private void Next_OnClick( object Sender )
		{
			// Change to next page only if currently paging
			if( Paging )
			{
				++Page;
				if( Page == Pages )
					Page = 0;

				// Show loading state for the current page if not yet shown
				if( !Loaded.ContainsKey( Page ) )
				{
					Loading = true;
					Loaded.Add( Page, null );
				}

				Invalidate();
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			Grab = true;

			// Grabbing item, find the index under the cursor
			if( MyBackgrounds != null )
			{
				// W and H are the column and row counts of the grid. OnPaint and OnResize use the
				// same formulas, so a hit here lands on the same cell that was drawn.
				int W = (int)Math.Round( (Width / (Style.DefaultBarHeight * 4.0f)) );
				int H = (int)Math.Round( (Height / (Style.DefaultBarHeight * 3.0f)) );

				int m = Style.DefaultMargin;
				float iW = (Width - Style.DefaultMargin - Style.DefaultMargin + m) / W;
				float iH = (Height - Style.DefaultBarHeight - Style.DefaultMargin - Style.DefaultMargin - Style.DefaultMargin + m) / H;
				int Wc = 0, Hc = 0;

				// Reset index information
				GrabIndex = -1;

				// Grid cell index: cell 0 is the "No Image" choice and cell I > 0 maps to
				// MyBackgrounds[I - 1], so the loop runs to Length + 1. Each page holds W * H - 3
				// cells; for example W = 4, H = 3 gives 9 cells, and page 1 starts at cell 9.
				int I = Page * (W * H - 3);
				while( I < MyBackgrounds.Length + 1 )
				{
					Rectangle R = new Rectangle( Style.DefaultMargin + (int)(iW * Wc),
												 (Style.DefaultMargin*2) + Style.DefaultBarHeight + (int)(iH * Hc),
												 (int)iW - m,
												 (int)iH - m );

					if( R.Contains( e.X, e.Y ) )
					{
						GrabIndex = I;
						Invalidate();
						break;
					}

					++Wc;
					// The last row stops three cells short, leaving W - 3 usable cells and keeping
					// the space under the page label and arrow buttons free. This must stay in
					// step with OnPaint and with VisibleItems in OnResize.
					if( Hc == H - 1 && Wc == W - 3 )
						break;
					if( Wc == W )
					{
						Wc = 0;
						++Hc;
					}

					++I;
				}
			}

			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if( Grab )
			{
				Grab = false;

				// GrabIndex is a grid cell index, not an array index. A cell above 0 reports file
				// GrabIndex - 1, cell 0 reports an empty string for no image, and -1 (a press
				// outside any cell) reports nothing.
				if( GrabIndex > 0 )
				{
					if( OnComplete != null )
						OnComplete( MyBackgrounds[GrabIndex - 1] );
				}
				else if( GrabIndex == 0 )
				   if( OnComplete != null )
						OnComplete( "" );
			}

			base.OnMouseUp( e );
		}

		void OnTick( Object State )
		{
			// Dispose of timer (timer repeats every 20ms for smooth display)
			if( MyTimer != null )
			{
				// The timer is disposed on its first tick, so it acts as a one-shot delay even
				// though it is created with a repeating period.
				MyTimer.Dispose();
				MyTimer = null;
			}

			// System.Threading.Timer callbacks run on a thread-pool thread, so the repaint has to
			// be marshalled back to the UI thread.
			if( InvokeRequired )
				Invoke( new ThreadSafe.VEmpty( this.Invalidate ) );
			else
				Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);

			int W = (int)Math.Round( (Width / (Style.DefaultBarHeight * 4.0f)) );
			int H = (int)Math.Round( (Height / (Style.DefaultBarHeight * 3.0f)) );

			int m = Style.DefaultMargin;
			float iW = (Width - Style.DefaultMargin - Style.DefaultMargin + m) / W;
			float iH = (Height - Style.DefaultBarHeight - Style.DefaultMargin - Style.DefaultMargin - Style.DefaultMargin + m) / H;

			// Any pages - display page of page
			if( MyBackgrounds != null )
			{
				if( Paging )
				{
					Rectangle R = new Rectangle( Style.DefaultMargin + (int)(iW * (W - 2)),
												 (Style.DefaultMargin*2) + Style.DefaultBarHeight + (int)(iH * (H - 1)),
												 (int)iW - m,
												 (int)iH - m );

					Art.DrawTextInMiddle( e.Graphics, Language.Get( "PageOfPages", Page + 1, Pages ), R.Height * 0.2f, Style.TextBrush, R );
				}
			}


			// The loading text is painted once and the grid is left undrawn. The timer then
			// repaints about 20ms later, so this message appears on screen before the slower
			// thumbnail drawing begins.
			if( Loading )
			{
				Art.DrawTextInMiddle( e.Graphics, "Loading...", Style.DefaultMargin, Style.TextBrush, new Rectangle( 0, 0, Width, Height ) );

				// Clean up and start timer to perform display
				Loading = false;

				// Timer activates every 20ms for smooth display (works on slower machines)
				MyTimer = new System.Threading.Timer( new TimerCallback( OnTick ), null, 20, 20 );
			}
			else
			{
				// Construct background
				if( MyBackgrounds != null )
				{
					// Setup control and index
					int Wc = 0, Hc = 0;
					int I = Page * (W * H - 3);

					// Display outlines
					while( I < MyBackgrounds.Length + 1 )
					{
						Rectangle R = new Rectangle( Style.DefaultMargin + (int)(iW * Wc),
													 (Style.DefaultMargin*2) + Style.DefaultBarHeight + (int)(iH * Hc),
													 (int)iW - m,
													 (int)iH - m );

						// Rendering a grabbed item
						if( Grab && GrabIndex == I )
							Art.FillRoundRectangle( e.Graphics, Style.HighlightBrush, R, 0.2f );
						else
							Art.FillRoundRectangle( e.Graphics, Style.MenuBrush, R, 0.2f );

						if( I > 0 )
							Art.DrawImageInMiddle( e.Graphics, ImageCache.GetImage( MyBackgrounds[I-1], 100 ),
								R, Style.DefaultMargin / 2 );
						else
							Art.DrawTextInMiddle( e.Graphics, "No Image", R.Height * 0.2f, Style.TextBrush, R );

						++Wc;
						if( Hc == H - 1 && Wc == W - 3 )
							break;
						if( Wc == W )
						{
							Wc = 0;
							++Hc;
						}
	
						++I;
					}
				}
			}
		}

		protected override void OnResize(EventArgs e)
		{
			// Update page count
			if( MyBackgrounds != null )
			{
				int W = (int)Math.Round( (Width / (Style.DefaultBarHeight * 4.0f)) );
				int H = (int)Math.Round( (Height / (Style.DefaultBarHeight * 3.0f)) );

				// If the layout yields three or fewer cells, VisibleItems is zero or negative, and
				// the page count and page start index are no longer meaningful.
				int VisibleItems = W * H - 3; // Determine number of visible items to set paging
				if( MyBackgrounds.Length + 1 > VisibleItems ) // Paging required?
				{
					// The "+ 1" counts the "No Image" cell. For example, 20 files give 21 cells;
					// at 9 cells per page that is 3 pages.
					Pages = (int)Math.Ceiling( ((float)(MyBackgrounds.Length + 1) / (float)(VisibleItems)) );
					// A page left over from a layout with more pages moves to the new last page.
					if( Page >= Pages )
						Page = Pages - 1;
					Next.Visible = true;
					Previous.Visible = true;
					Paging = true;
				}
				else
				{
					Pages = 1;
					// With a single page, Page is reset to 0 so a page left over from a larger
					// layout cannot start past the end of the list.
					Page = 0;
					Next.Visible = false;
					Previous.Visible = false;
					Paging = false;
				}

				int m = Style.DefaultMargin;
				float iW = (Width - Style.DefaultMargin - Style.DefaultMargin + m) / W;
				float iH = (Height - Style.DefaultBarHeight - Style.DefaultMargin - Style.DefaultMargin - Style.DefaultMargin + m) / H;

				Next.Bounds = new Rectangle( Style.DefaultMargin / 2 + (int)(iW * (W - 1)) + Style.DefaultMargin,
											 (int)(Style.DefaultMargin*2.5) + Style.DefaultBarHeight + (int)(iH * (H - 1)),
											 (int)(iH - m) - Style.DefaultMargin,
											 (int)(iH - m) - Style.DefaultMargin );
				// Previous is placed to the left of the page label cell at column W - 2, and Next
				// is placed in the last column of the bottom row.
				Previous.Bounds = new Rectangle( Style.DefaultMargin / 2 + (int)(iW * (W - 2)) - (int)(iH - m) + Style.DefaultMargin,
											 (int)(Style.DefaultMargin*2.5) + Style.DefaultBarHeight + (int)(iH * (H - 1)),
											 (int)(iH - m) - Style.DefaultMargin,
											 (int)(iH - m) - Style.DefaultMargin );
			}

			base.OnResize (e);
		}
	}
}
