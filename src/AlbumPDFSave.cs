/*
 * Shows a screen that copies an already-made album PDF to an inserted drive and reports the
 * outcome. Refresh stores the album name and PDF path, resets the wait message and starts a thread
 * whose CheckSave hands itself back to the UI thread, where Save does the copy. Save cleans the
 * name, picks a drive with free space, copies the file and advances the album counter when the
 * file name is new. Success shows a success message and raises OnComplete. Failure shows drive
 * help and a try-again button, which repeats Refresh with the same name and PDF.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Threading;

using Teltevex.Client;
using Teltevex.Client.TouchGUI;
using Teltevex.Client.GUI;
using Button = Teltevex.Client.TouchGUI.Button;
using ThreadSafe = Teltevex.Client.GUI.ThreadSafe;

namespace Teltevex.PhotosLive
{
    internal class AlbumPDFSave : RenderContainer
    {
        public event SimpleEventHandler OnComplete;

        private Button TryAgain = new Button();
        private HelpText MyHelp = new HelpText();

        /// <summary>
        /// Kept from the last Refresh so that TryAgain can repeat the save with the same inputs.
        /// </summary>
        private string MyName = null;
        private string MyPDF = null;

        public AlbumPDFSave()
        {
            this.Text = Language.Get("AlbumSavePDF");

            base.AddRenderControl(TryAgain);
            base.AddRenderControl(MyHelp);

            this.MyHelp.Text = Language.Get("AlbumSavingPDFWaitHelp");

            this.TryAgain.Symbol = Symbols.Return;
            this.TryAgain.Offset = 30;
            this.TryAgain.ButtonAlignment = ButtonAlignments.Right;
            this.TryAgain.Text = Language.Get("AlbumSavingTryAgain");
            this.TryAgain.Highlight = true;
            this.TryAgain.OnClick += new SimpleEventHandler(TryAgain_OnClick);
            // Hidden until a save fails; Refresh hides it again before each attempt.
            this.TryAgain.Visible = false;
        }

        private void Continue_OnClick(Object Sender)
        {
            if (OnComplete != null)
            {
                OnComplete(this);
            }
        }

        public void Refresh(string NewName, string NewPDF)
        {
            MyPDF = NewPDF;
            MyName = NewName;

            this.MyHelp.Text = Language.Get("AlbumSavingPDFWaitHelp");
            this.TryAgain.Visible = false;

            this.Invalidate();

            // The new thread does no work itself: CheckSave hands itself to the UI thread through
            // Invoke, so Save and the control updates run on the UI thread.
            ThreadStart MyThreadStart = new ThreadStart(CheckSave);
            Thread MyThread = new Thread(MyThreadStart);
            MyThread.Start();
        }

        private void CheckSave()
        {
            // On the worker thread InvokeRequired is true, so the method is run again on the UI
            // thread and the worker waits until that run has finished.
            if (this.InvokeRequired)
            {
                this.Invoke(new ThreadSafe.VEmpty(CheckSave));
                return;
            }

            bool Result = Save();
            if (Result)
            {
                this.MyHelp.Text = Language.Get("AlbumSavingPDFSuccessHelp");

                if (OnComplete != null)
                {
                    OnComplete(this);
                }
            }
            else
            {
                // Any false from Save lands here, whether no drive was found or an exception was
                // caught; the button lets the user run the whole save again.
                this.MyHelp.Text = Language.Get("AlbumSavingPDFDriveHelp");
                this.TryAgain.Visible = true;

            }
            this.Invalidate();
        }

        private void SetNextAlbumName()
        {
            // The counter is stored as a string. A value of 0 is raised to 1 before the step, so 0
            // becomes 2 and 5 becomes 6.
            string CurCount = Reg.Read("AlbumCounter");
            int Count = Tools.ToInt(CurCount);

            if (Count == 0)
            {
                Count = 1;
            }

            Count++;

            Reg.Write("AlbumCounter", Count.ToString());
        }

        private bool Save()
        {
            // Any exception from the drive checks or the copy is swallowed and turns into a false
            // result.
            try
            {
                string SourceName = MyName;

                if (SourceName != null)
                {
                    // Only letters, digits, hyphens and spaces are kept, so "Trip: Rome/A" becomes
                    // "Trip RomeA"; the trim then drops spaces left at either end.
                    string PureName = "";
                    for (int i = 0; i < SourceName.Length; i++)
                    {
                        if (Char.IsLetterOrDigit(SourceName[i]) ||
                            SourceName[i] == '-' ||
                            SourceName[i] == ' ')
                        {
                            PureName += SourceName[i];
                        }
                    }

                   SourceName = PureName.Trim();
                }

                // A null name, or one left empty after cleaning such as "!!!", falls back to
                // "MyAlbum".
                if (String.IsNullOrEmpty(SourceName))
                {
                    SourceName = "MyAlbum";
                }

                string[] AvailableDrives = Teltevex.Photo.Library.DriveMonitor.GetInsertedDrives();
                if ((AvailableDrives == null) || (AvailableDrives.Length == 0))
                {
                    return false;
                }

                string SaveDrive = null;
                // The loop does not stop at the first match, so the last listed drive with any
                // free space is chosen; the free space is not compared with the PDF size.
                for (int i = 0; i < AvailableDrives.Length; i++)
                {
                    DriveInfo Drive = new DriveInfo(AvailableDrives[i]);
                    if (Drive.AvailableFreeSpace > 0)
                    {
                        SaveDrive = AvailableDrives[i];
                    }
                }


                if (SaveDrive == null)
                {
                    return false;
                }

                string NewFileName = SaveDrive + "\\" + SourceName + ".pdf";

                // The counter only moves for a new file name, once it is copied. Overwriting an
                // existing album is not counted again.
                bool IsNew = !File.Exists(NewFileName);

                // Overwrite is allowed, so saving under the same album name again replaces the
                // earlier file.
                File.Copy(MyPDF, NewFileName, true);

                if (IsNew)
                {
                    SetNextAlbumName();
                }

                return true;
            }
            catch
            {
            }

            return false;
        }

        private void TryAgain_OnClick(Object Sender)
        {
            Refresh(MyName, MyPDF);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // With a bar height of 40 and a Height of 600, ButtonSize is 100 and the frame is
            // three buttons tall, running from y 150 to 450.
            int ButtonSize = (int)(Style.DefaultBarHeight * 2.5);

            base.InnerBounds = new Rectangle(Style.DefaultBarHeight,
                (this.Height / 2) - (int)(ButtonSize * 1.5), this.Width - (Style.DefaultBarHeight * 2), ButtonSize * 3);

            // The try-again button is square, centred horizontally and one margin above the
            // frame's bottom.
            this.TryAgain.Bounds = new Rectangle((this.Width - ButtonSize) / 2, base.InnerBounds.Bottom - Style.DefaultMargin - ButtonSize, ButtonSize, ButtonSize);

            // The help text starts below a bar-height header plus two margins and is two button
            // sizes shorter than the frame.
            this.MyHelp.Bounds = new Rectangle(this.InnerBounds.Left + Style.DefaultMargin,
                this.InnerBounds.Top + Style.DefaultMargin + Style.DefaultMargin + Style.DefaultBarHeight,
                this.InnerBounds.Width - Style.DefaultMargin - Style.DefaultMargin,
                this.InnerBounds.Height - (ButtonSize * 2));

            base.OnResize(e);
        }
    }
}
