/*
 * Saves an edited album to an external drive, or to the computer's hard drive when the user asks,
 * and shows the waiting, success or failure state with its buttons. Refresh stores the editor,
 * album name and cover name, shows the waiting text and starts a thread on Save. Save passes
 * itself back to the control's thread through Invoke before calling the editor. On failure, Try
 * Again repeats Refresh with the stored values and Save To PC runs SaveToHardDrive the same way.
 * Continue raises OnComplete.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using Teltevex.Client;
using Teltevex.Client.GUI;
using Teltevex.Client.TouchGUI;
using Teltevex.Photo.Library;
using Button = Teltevex.Client.TouchGUI.Button;
using ThreadSafe = Teltevex.Client.GUI.ThreadSafe;

namespace Teltevex.PhotosLive
{
	internal class AlbumSaving : RenderContainer
	{		
		/// <summary>
		/// Raised only from Continue, which becomes visible only after a save succeeds.
		/// </summary>
		public event SimpleEventHandler OnComplete;

		/// <summary>
		/// Continue is shown only on success, and Try Again and Save To PC only on failure, so
		/// Continue can sit in the middle, over the gap between the other two.
		/// </summary>
		Button TryAgain = new Button();
		Button Continue = new Button();
		Button SaveToPC = new Button();
		HelpText MyHelp = new HelpText();
		
		/// <summary>
		/// These three values are set by Refresh and reused by Try Again and Save To PC, so Refresh
		/// must run before either button can work.
		/// </summary>
		string MyAlbumName = null;
		string MyCoverName = null;
		AlbumEditor MyAlbumEditor = null;

		public AlbumSaving()
		{			
			Text = Language.Get( "AlbumSaving" );

			AddRenderControl( TryAgain );
			AddRenderControl( Continue );
			AddRenderControl( SaveToPC );
			AddRenderControl( MyHelp );

			MyHelp.Text = Language.Get( "AlbumSavingWaitHelp" );
						
			TryAgain.Symbol = Symbols.Reload;
			TryAgain.Offset = 30;
			TryAgain.ButtonAlignment = ButtonAlignments.Bottom;			
			TryAgain.Text = Language.Get( "AlbumSavingTryAgain" );
			TryAgain.Highlight = true;			
			TryAgain.OnClick += new SimpleEventHandler( TryAgain_OnClick );
			TryAgain.Visible = false;

			
			Continue.Symbol = Symbols.LargeRightArrow;
			Continue.Offset = 30;
			Continue.ButtonAlignment = ButtonAlignments.Bottom;			
			Continue.Text = Language.Get( "AlbumSavingContinue" );			
			Continue.Highlight = true;
			Continue.OnClick += new SimpleEventHandler( Continue_OnClick );
			Continue.Visible = false;


			
			SaveToPC.Symbol = Symbols.FloppyDisk;
			SaveToPC.Offset = 30;
			SaveToPC.ButtonAlignment = ButtonAlignments.Bottom;
			SaveToPC.Text = Language.Get( "AlbumSaveToPC" );
			SaveToPC.Highlight = true;
			SaveToPC.OnClick += new SimpleEventHandler( SaveToPC_OnClick );
			SaveToPC.Visible = false;
		}

		private void Continue_OnClick( object Sender )
		{
			if ( OnComplete != null )
				OnComplete( this );
		}

		/// <summary>
		/// Puts the screen back into the waiting state without starting a save and without
		/// invalidating.
		/// </summary>
		public void Reset()
		{
			Console.WriteLine( "Reset" );
			MyHelp.Text = Language.Get( "AlbumSavingWaitHelp" );
			TryAgain.Visible = false;
			Continue.Visible = false;
			SaveToPC.Visible = false;			
		}

		public void Refresh( AlbumEditor NewAlbumEditor, string NewName, string NewCoverName )
		{
			MyAlbumName = NewName;
			MyAlbumEditor = NewAlbumEditor;
			MyCoverName = NewCoverName;
			MyHelp.Text = Language.Get( "AlbumSavingWaitHelp" );
			TryAgain.Visible = false;
			Continue.Visible = false;						
			SaveToPC.Visible = false;			
			Invalidate();
			// Processes pending messages so the waiting text is drawn, then pauses half a second
			// before the save thread starts.
			Application.DoEvents();
			Thread.Sleep( 500 );

			ThreadStart	MyThreadStart;			
			Thread	MyThread;

			MyThreadStart = new ThreadStart( Save );
			MyThread = new Thread( MyThreadStart );				
			MyThread.Start();												
			
		}

		private void Save()
		{
			// The worker thread is not the control's thread, so the call goes back through Invoke;
			// SaveToDrive and the button changes then run on the UI thread.
			if ( InvokeRequired )
			{
				Invoke( new ThreadSafe.VEmpty( this.Save ) );					
			}
			else
			{
			
				bool Result = MyAlbumEditor.SaveToDrive( MyAlbumName, MyCoverName );
				if ( Result )
				{
					MyHelp.Text = Language.Get( "AlbumSavingSuccessHelp" );					
					Continue.Visible = true;
				}
				else
				{
					// A failed save offers both a retry and saving to the PC, and the same failure
					// screen follows a failed SaveToHardDrive.
					MyHelp.Text = Language.Get( "AlbumSavingDriveHelp2" );
					TryAgain.Visible = true;								
					SaveToPC.Visible = true;
				}

				Invalidate();
			}
		}
		
		private void SaveToHardDrive()
		{
			if ( InvokeRequired )
			{
				Invoke( new ThreadSafe.VEmpty( this.SaveToHardDrive ) );					
			}
			else
			{
			
				bool Result = MyAlbumEditor.SaveToHardDrive( MyAlbumName, MyCoverName );
				if ( Result )
				{
					MyHelp.Text = Language.Get( "AlbumSavingSuccessHelp" );					
					Continue.Visible = true;
				}
				else
				{
					MyHelp.Text = Language.Get( "AlbumSavingDriveHelp2" );
					TryAgain.Visible = true;								
					SaveToPC.Visible = true;
				}

				Invalidate();
			}
		}

		/// <summary>
		/// Follows the same steps as Refresh but leaves the stored values as they are and starts
		/// SaveToHardDrive instead of Save.
		/// </summary>
		private void SaveToPC_OnClick( object Sender )
		{
			MyHelp.Text = Language.Get( "AlbumSavingWaitHelp" );
			TryAgain.Visible = false;
			Continue.Visible = false;									
			SaveToPC.Visible = false;
			Invalidate();
			Application.DoEvents();
			Thread.Sleep( 500 );

			ThreadStart	MyThreadStart;			
			Thread	MyThread;

			MyThreadStart = new ThreadStart( SaveToHardDrive );
			MyThread = new Thread( MyThreadStart );				
			MyThread.Start();									
		}

		private void TryAgain_OnClick(object Sender)
		{
			Refresh( MyAlbumEditor, MyAlbumName, MyCoverName );
		}		

		protected override void OnResize(EventArgs e)
		{
			base.OnResize( e );

			int ButtonSize = (int)( Style.DefaultBarHeight * 2.5 );

			InnerBounds = new Rectangle( Style.DefaultBarHeight, Height / 2 - ButtonSize * 3 / 2, Width - Style.DefaultBarHeight * 2, ButtonSize * 3 );
			// Example: with a width of 800, a button size of 100 and a margin of 10, TryAgain sits
			// at x 290, SaveToPC at 410 and Continue at 350.
			TryAgain.Bounds = new Rectangle( Width / 2 - Style.DefaultMargin - ButtonSize, InnerBounds.Bottom - Style.DefaultMargin - ButtonSize, ButtonSize, ButtonSize );
			SaveToPC.Bounds = new Rectangle( Width / 2 + Style.DefaultMargin, InnerBounds.Bottom - Style.DefaultMargin - ButtonSize, ButtonSize, ButtonSize );
			Continue.Bounds = new Rectangle( ( Width - ButtonSize ) / 2, InnerBounds.Bottom - Style.DefaultMargin - ButtonSize, ButtonSize, ButtonSize );
			// The help text fills the inner area below two margins and one bar height and stops
			// two button heights short of its bottom.
			MyHelp.Bounds = new Rectangle( InnerBounds.Left + Style.DefaultMargin, InnerBounds.Top + Style.DefaultMargin + Style.DefaultMargin + Style.DefaultBarHeight, InnerBounds.Width - Style.DefaultMargin - Style.DefaultMargin, InnerBounds.Height - ButtonSize * 2 );

			base.OnResize(e);

		}
					
	}
}
