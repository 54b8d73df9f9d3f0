/*
 * Checks whether an album can be written to an inserted drive and shows a waiting, success or
 * drive-missing message with the matching button. Refresh stores the name, hides both buttons and
 * starts a thread on CheckSave. CheckSave passes itself back to the control's thread through
 * Invoke and then calls CanSave. Try Again reruns Refresh with the stored name, and Continue
 * raises OnComplete.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Threading;
using Teltevex.Client;
using System.IO;
using Teltevex.Client.GUI;
using Teltevex.Client.TouchGUI;
using Teltevex.Photo.Library;
using Button = Teltevex.Client.TouchGUI.Button;
using ThreadSafe = Teltevex.Client.GUI.ThreadSafe;

namespace Teltevex.PhotosLive
{
	internal class AlbumPDFCheckSave : RenderContainer
	{		
		/// <summary>
		/// Raised only from Continue, which becomes visible only after CanSave returns true.
		/// </summary>
		public event SimpleEventHandler OnComplete;

		/// <summary>
		/// TryAgain and Continue share one rectangle; each code path hides both and then shows at
		/// most one, so they never overlap on screen.
		/// </summary>
		Button TryAgain = new Button();
		Button Continue = new Button();		
		HelpText MyHelp = new HelpText();
		
		/// <summary>
		/// Set by Refresh and kept so that Try Again can run the check again with the same name.
		/// </summary>
		string MyName = null;

		public AlbumPDFCheckSave()
		{			
			Text = Language.Get( "AlbumSavePDF" );

			AddRenderControl( TryAgain );
			AddRenderControl( Continue );			
			AddRenderControl( MyHelp );

			MyHelp.Text = Language.Get( "AlbumCheckingWaitHelp" );
						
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
		}

		private void Continue_OnClick( object Sender )
		{
			if ( OnComplete != null )
				OnComplete( this );
		}



		/// <summary>
		/// Each call first puts the screen back into the waiting state, so buttons left from an
		/// earlier result are hidden before the new check starts.
		/// </summary>
		public void Refresh( string NewName )
		{
			MyName = NewName;
			MyHelp.Text = Language.Get( "AlbumCheckingWaitHelp" );
			TryAgain.Visible = false;
			Continue.Visible = false;						
			Invalidate();			

			ThreadStart	MyThreadStart;			
			Thread	MyThread;

			MyThreadStart = new ThreadStart( CheckSave );
			MyThread = new Thread( MyThreadStart );				
			MyThread.Start();												
			
		}

		private void CheckSave()
		{
			// The thread started in Refresh is not the control's thread, so this branch runs first
			// and re-enters through Invoke; the else branch then runs on the UI thread, where the
			// help text and buttons can be changed.
			if ( InvokeRequired )
			{
				Invoke( new ThreadSafe.VEmpty( this.CheckSave ) );					
			}
			else
			{			
				bool Result = CanSave();
				if ( Result )
				{
					MyHelp.Text = Language.Get( "AlbumCheckingSuccessHelp" );					
					Continue.Visible = true;
				}
				else
				{
					MyHelp.Text = Language.Get( "AlbumCheckingDriveHelp" );
					TryAgain.Visible = true;								
					
				}

				Invalidate();
			}
		}

		private bool CanSave()
		{
			try
			{
				string MyPureName = MyName;
				if ( MyPureName != null )
				{				
					string MyCleanName = "";

					for ( int Count = 0; Count < MyPureName.Length; Count++ )
					{
						if ( ( Char.IsLetterOrDigit( MyPureName[ Count ] ) ) ||
							( MyPureName[ Count ] == '-' ) || 
							( MyPureName[ Count ] == ' ' ) )							
						{
							MyCleanName = MyCleanName + MyPureName[ Count ];
						}
					}
					MyPureName = MyCleanName.Trim();
				}
				if ( string.IsNullOrEmpty( MyPureName ) )
				{
					MyPureName = "MyAlbum";
				}
				
				// A null or empty list means there is nowhere to write, so the check fails at
				// once.
				string[] AvailableDrives = DriveMonitor.GetInsertedDrives();

                if ( ( AvailableDrives == null ) || ( AvailableDrives.Length == 0 ) )
                {
                    return false;
                }

				string MySaveDrive = null;
				// Drives with no free space are skipped; when several have space, the last one in
				// the list wins, because each later match overwrites MySaveDrive.
				for ( int Count = 0; Count < AvailableDrives.Length; Count++ )
				{
					DriveInfo MyDrive = new DriveInfo( AvailableDrives[ Count ] );

					if ( MyDrive.AvailableFreeSpace > 0 )
					{
						MySaveDrive = AvailableDrives[ Count ];
					}
				}
				if ( MySaveDrive == null )
				{
					return false;					
				}

				// A file named with a new GUID cannot clash with existing files, and writing and
				// then deleting it proves a real write works; an exception here or in any earlier
				// step reaches the catch and gives false.
				string NewFileName = MySaveDrive + @"\" + Guid.NewGuid().ToString() + ".txt";

				Tools.Save( NewFileName, "Test" );
				File.Delete( NewFileName );
				
				return true;
			}
			catch
			{
			}

			return false;
		}

		private void TryAgain_OnClick(object Sender)
		{
			Refresh( MyName );
		}		

		protected override void OnResize(EventArgs e)
		{
			base.OnResize( e );

			// Example: a bar height of 40 gives buttons of 100, so the inner area is 300 high and
			// centred, with its top at Height / 2 - 150.
			int ButtonSize = (int)( Style.DefaultBarHeight * 2.5 );

			InnerBounds = new Rectangle( Style.DefaultBarHeight, Height / 2 - ButtonSize * 3 / 2, Width - Style.DefaultBarHeight * 2, ButtonSize * 3 );
			TryAgain.Bounds = new Rectangle( ( Width - ButtonSize ) / 2, InnerBounds.Bottom - Style.DefaultMargin - ButtonSize, ButtonSize, ButtonSize );
			Continue.Bounds = new Rectangle( ( Width - ButtonSize ) / 2, InnerBounds.Bottom - Style.DefaultMargin - ButtonSize, ButtonSize, ButtonSize );			
			// The help text starts below two margins and one bar height and takes the inner height
			// minus two button heights; with the numbers above that is 100.
			MyHelp.Bounds = new Rectangle( InnerBounds.Left + Style.DefaultMargin, InnerBounds.Top + Style.DefaultMargin + Style.DefaultMargin + Style.DefaultBarHeight, InnerBounds.Width - Style.DefaultMargin - Style.DefaultMargin, InnerBounds.Height - ButtonSize * 2 );

			base.OnResize(e);
		}
					
	}
}
