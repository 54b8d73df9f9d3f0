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
    /// <summary>
    /// Copies the album PDF to a removable drive. If no drive is usable, it shows a drive hint and
    /// the retry button.
    /// </summary>
    internal class AlbumPDFSave : RenderContainer
    {
        public event SimpleEventHandler OnComplete;

        private Button TryAgain = new Button();
        private HelpText MyHelp = new HelpText();

        private string MyName = null;
        private string MyPDF = null;

        public AlbumPDFSave()
        {
            this.Text = Language.Get("AlbumSavePDF");

            base.AddRenderControl(TryAgain);
            base.AddRenderControl(MyHelp);

            this.MyHelp.Text = Language.Get("AlbumSavingPDFWaitHelp");

            this.TryAgain.Symbol = Teltevex.Client.GUI.Symbols.Return;
            this.TryAgain.Offset = 30;
            this.TryAgain.ButtonAlignment = Teltevex.Client.TouchGUI.ButtonAlignments.Right;
            this.TryAgain.Text = Language.Get("AlbumSavingTryAgain");
            this.TryAgain.Highlight = true;
            this.TryAgain.OnClick += new SimpleEventHandler(TryAgain_OnClick);
            this.TryAgain.Visible = false;
        }

        private void Continue_OnClick(Object Sender)
        {
            if (OnComplete != null)
            {
                OnComplete(this);
            }
        }

        /// <summary>
        /// Resets the screen to the waiting state, then starts the save on a new thread so the
        /// message can paint first.
        /// </summary>
        public void Refresh(string NewName, string NewPDF)
        {
            MyPDF = NewPDF;
            MyName = NewName;

            this.MyHelp.Text = Language.Get("AlbumSavingPDFWaitHelp");
            this.TryAgain.Visible = false;

            this.Invalidate();

            ThreadStart ts = new ThreadStart(CheckSave);
            Thread or = new Thread(ts);
            or.Start();
        }

        private void CheckSave()
        {
            // Marshals back to the UI thread, so Save and the control updates run there.
            if (this.InvokeRequired)
            {
                this.Invoke(new ThreadSafe.VEmpty(CheckSave), new Object[] { });
                return;
            }

            bool eSuccess = Save();
            if (eSuccess)
            {
                this.MyHelp.Text = Language.Get("AlbumSavingPDFSuccessHelp");

                if (OnComplete != null)
                {
                    OnComplete(this);
                }
            }
            else
            {
                this.MyHelp.Text = Language.Get("AlbumSavingPDFDriveHelp");
                this.TryAgain.Visible = true;

            }
            this.Invalidate();
        }

        /// <summary>
        /// Increments the stored album counter. An unreadable value or 0 is treated as 1, so the
        /// first write stores 2.
        /// </summary>
        private void SetNextAlbumName()
        {
            string e1 = Reg.Read("AlbumCounter");
            int n1 = Tools.ToInt(e1);

            if (n1 == 0)
            {
                n1 = 1;
            }

            n1++;

            Reg.Write("AlbumCounter", n1.ToString());
        }

        private bool Save()
        {
            try
            {
                string SourceName = MyName;

                if (SourceName != null)
                {
                    string eTemp = "";
                    for (int i = 0; i < SourceName.Length; i++)
                    {
                        // Keeps only letters, digits, hyphens and spaces. For example, "Anna's
                        // Trip!" becomes "Annas Trip".
                        if (Char.IsLetterOrDigit(SourceName[i]) ||
                            SourceName[i] == '-' ||
                            SourceName[i] == ' ')
                        {
                            eTemp += SourceName[i];
                        }
                    }

                   SourceName = eTemp.Trim();
                }

                // A name that is null or that cleans to nothing falls back to "MyAlbum".
                if (String.IsNullOrEmpty(SourceName))
                {
                    SourceName = "MyAlbum";
                }

                string[] eLists = Teltevex.Photo.Library.DriveMonitor.GetInsertedDrives();
                if ((eLists == null) || (eLists.Length == 0))
                {
                    return false;
                }

                string eDrive = null;
                // Every drive is checked, so the last listed drive with free space is the one
                // used.
                for (int i = 0; i < eLists.Length; i++)
                {
                    DriveInfo eDi = new DriveInfo(eLists[i]);
                    if (eDi.AvailableFreeSpace > 0)
                    {
                        eDrive = eLists[i];
                    }
                    continue;
                }


                if (eDrive == null)
                {
                    return false;
                }

                string eNewName = eDrive + "\\" + SourceName + ".pdf";

                // The counter only moves for a new file name, once it is copied. Overwriting an
                // existing album is not counted again.
                bool eIsNew = !File.Exists(eNewName);

                // The true argument overwrites any file with the same name.
                File.Copy(MyPDF, eNewName, true);

                if (eIsNew)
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
            // Retries with the same name and PDF, which restarts the whole save on a new thread.
            Refresh(MyName, MyPDF);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // The retry button is square and 2.5 bar heights on a side. The frame is three buttons
            // tall and centred vertically.
            int eButHeight = (int)(Style.DefaultBarHeight * 2.5);

            base.InnerBounds = new Rectangle(Style.DefaultBarHeight,
                (this.Height / 2) - (int)(eButHeight * 1.5), this.Width - (Style.DefaultBarHeight * 2), eButHeight * 3);

            this.TryAgain.Bounds = new Rectangle((this.Width - eButHeight) / 2, base.InnerBounds.Bottom - Style.DefaultMargin - eButHeight, eButHeight, eButHeight);

            this.MyHelp.Bounds = new Rectangle(this.InnerBounds.Left + Style.DefaultMargin,
                this.InnerBounds.Top + Style.DefaultMargin + Style.DefaultMargin + Style.DefaultBarHeight,
                this.InnerBounds.Width - Style.DefaultMargin - Style.DefaultMargin,
                this.InnerBounds.Height - (eButHeight * 2));

            base.OnResize(e);
        }
    }
}
