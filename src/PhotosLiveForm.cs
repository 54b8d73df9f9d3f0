/*
 * Runs a full-screen form that takes a user from an attract screen through loading photos from
 * inserted media, a configured folder or a radio transfer, and then either prints or burns single
 * photos or builds, saves and prints an album. Every step is a RenderContainer child control.
 * ShowPhotoMenu and ShowAlbumMenu hide the current control, show the one mapped to a MenuTypes
 * value and push that value onto MyHistory, which MyToolbar_OnBack pops to go back. Each screen's
 * completion event is wired to a handler that stores the choice in shared fields (IsAlbum,
 * PrintSubOptions, HasPromotion, HasSavePDF, the selected cover, the text entry values) and then
 * calls the next Show method, so the screen order is spread across these handlers. Events raised
 * off the UI thread are marshalled with Invoke before they touch controls, and both the inactivity
 * timer and the end of each job lead to Exit, which resets the shared state and returns to the
 * attract screen.
 */
using System;
using System.IO;
using System.Drawing;
using System.Threading;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using Teltevex.Client;
using Teltevex.Client.User;
using Teltevex.Client.GUI;
using Teltevex.Client.GUI.Menus;
using Teltevex.Client.TouchGUI;
using Teltevex.Photo.Library;
using Teltevex.Photo.Library.Bluetooth;
using ICSharpCode.SharpZipLib.Zip;
using ThreadSafe = Teltevex.Client.GUI.ThreadSafe;

namespace Teltevex.PhotosLive
{
	public class PhotosLiveForm : FullForm
	{
		/// <summary>
		/// One answer per print size that has sub options, filled in order by
		/// MyPrintSubOptions_OnComplete and passed to the photo print and PIN receipt calls;
		/// TSLoadedAlbum and Exit reset it to an empty array.
		/// </summary>
		private string[] PrintSubOptions;
		/// <summary>
		/// Slot in PrintSubOptions that the next sub option answer is written to; it also selects
		/// which option ShowSubOption displays.
		/// </summary>
		private int PrintSubOptionIndex;

		private BluetoothImage MyBluetoothImage = new BluetoothImage();
		private ViewImages MyViewImages = new ViewImages();
		private ImageEditor MyPhotoImageEditor = new ImageEditor();
		private ChooseImages2 MyChooseImages = new ChooseImages2();
		private PreviewImages MyPreviewImages = new PreviewImages();
		private ChooseBurn MyChooseBurn = new ChooseBurn();
		private SelectContainer MyPrintSubOptions = new SelectContainer();
		private CDBurnAgreement MyCDBurnAgreement = new CDBurnAgreement();
		private PrintPhotoAgreement MyPrintPhotoAgreement = new PrintPhotoAgreement();
		private Burner MyBurner = new Burner();
		private LoginMenu MyDirectPrintLogin = new LoginMenu();

		/// <summary>
		/// Inactivity timer; null whenever no countdown is running, and replaced rather than reset
		/// by StartTimeout.
		/// </summary>
		private System.Threading.Timer Timeout;

		private Attract MyAttract = new Attract();
		private MenuItemPlus AutoUpdate;
		/// <summary>
		/// Holds the full operator menu even while it is detached, so a menu lock change can put it
		/// back as the form's ContextMenu.
		/// </summary>
		private ContextMenu SpareMenu;
		private Toolbar MyToolbar = new Toolbar();
		private ControlPanel MyControlPanel;
		private InsertMedia MyInsertMedia = new InsertMedia();

    /// <summary>
    /// The one screen that is currently visible; both Show methods hide it before switching, and
    /// several handlers compare against it to decide behaviour.
    /// </summary>
    private RenderContainer MyCurrentMenu;
    private AlbumPhotoChoice MyChoice = new AlbumPhotoChoice();
		private ImageEditor MyImageEditor = new ImageEditor();

		private TextEntryContainer MyUserName = new TextEntryContainer();
		private TextEntryContainer MyUserPhone = new TextEntryContainer();
		private TextEntryContainer MyUserEMail = new TextEntryContainer();
    private TextEntryContainer MyAlbumSaveName = new TextEntryContainer();
    private TextEntryContainer MyAlbumSavePDFName = new TextEntryContainer();
		private TextEntryContainer MyEditAlbumText = new TextEntryContainer();
		private TextEntryContainer MyUserAddressFirstLine = new TextEntryContainer();
		private TextEntryContainer MyUserAddressTown = new TextEntryContainer();
		private TextEntryContainer MyUserAddressPostalCode = new TextEntryContainer();
		private TextEntryContainer MyPromotionCode = new TextEntryContainer();
		private TextEntryContainer MyAddText = new TextEntryContainer();
		private BadCodeControl MyBadCode = new BadCodeControl();
		private AlbumSaving MyAlbumSaving = new AlbumSaving();
		private AlbumLoading MyAlbumLoading = new AlbumLoading();
    private AlbumSaveChoice MyAlbumSavePDFChoice = new AlbumSaveChoice();
    private AlbumPDFCheckSave MyAlbumSavePDFCheck = new AlbumPDFCheckSave();
    private AlbumPDFSave MyAlbumSavePDF = new AlbumPDFSave();
		private Teltevex.Photo.Library.DriveMonitor MyDriveMonitor = new Teltevex.Photo.Library.DriveMonitor();
		private Keyboard MyKeyboard = new Keyboard();
		private NumericKeyboard MyNumericKeyboard = new NumericKeyboard();
		private PrintAlbumAgreement MyPrintAlbumAgreement = new PrintAlbumAgreement();
		private PrintMedia MyPrintMedia = new PrintMedia();
		private PrintCopies MyPrintCopies = new PrintCopies();
		private AlbumTypes MyAlbumTypes = new AlbumTypes();
		private Covers MyAlbumCovers = new Covers();
		private Covers MyChangeAlbumCover = new Covers();
		private ThemeOptions MyThemeOptions = new ThemeOptions();
		private ThemeSubOptions MyThemeSubOptions = new ThemeSubOptions();
		private AlbumEditor MyAlbumEditor = new AlbumEditor();
		private AlbumPreview MyAlbumPreview = new AlbumPreview();
    /// <summary>
    /// Navigation stack of MenuTypes values. Each Show call pushes one entry, except for LoadMedia,
    /// and Back pops the current entry plus the one it returns to, because showing that screen
    /// pushes it again.
    /// </summary>
    private ArrayList MyHistory = new ArrayList();
		/// <summary>
		/// The album text block being edited; set by each OnLayoutText* handler before its editor
		/// screen opens and written to by that screen's completion handler.
		/// </summary>
		private LayoutText CurrentEditText;

		private BackgroundChoices MyPageBackgroundChoice = new BackgroundChoices();
		private BackgroundApply MyPageBackgroundApply = new BackgroundApply();
		private BackgroundColors MyPageBackgroundColor = new BackgroundColors(true, false);
		private BackgroundColors MyLayoutTextColor = new BackgroundColors(false, false);
		private BackgroundColors MyLayoutTextBackColor = new BackgroundColors(false, true);
		private BackgroundImages MyPageBackgroundImage = new BackgroundImages();
		private FrameChoice MyFrameChoice = new FrameChoice();
		private FrameChoice MyAlbumFrameChoice = new FrameChoice();
		private SelectContainer MyLayoutFontSize = new SelectContainer();
		private ChooseFont MyLayoutFont = new ChooseFont();

		/// <summary>
		/// Page data captured when the background editor opens, passed to MyPageBackgroundApply so
		/// it can offer the right sides to apply to.
		/// </summary>
		private bool PageBackDouble;
		/// <summary>
		/// Set only when the user enters a code that matches the configured promotion code; passed
		/// to the agreement and print calls and cleared on Exit.
		/// </summary>
		private bool HasPromotion;
    /// <summary>
    /// Chosen on the save-as-PDF screen; checked after printing so StartSavePDF can decide whether
    /// to show the PDF save step.
    /// </summary>
    private bool HasSavePDF;
		private AlbumFolds PageBackFold;
		private Color PageBackColor;
		private string PageBackImage;

		private PhotoStyles MyBorderStyle;
		private BorderChoice MyBorderChoice = new BorderChoice();
		private BorderApply MyBorderApply = new BorderApply();
		private ConfirmExitControl MyConfirmExit = new ConfirmExitControl();

		/// <summary>
		/// Selects the album branch or the photo branch wherever both exist: Back, text and frame
		/// handlers, agreement and print completion.
		/// </summary>
		private bool IsAlbum;

    /// <summary>
    /// Index from the album type list; a value equal to AlbumSettings.AlbumCount means the extra
    /// entry that opens saved albums.
    /// </summary>
    private int MySelectedAlbum;
		/// <summary>
		/// Cover used for printing and saving; null when the album has no cover choice or the
		/// loaded album names none.
		/// </summary>
		private Cover MySelectedCover;

		/// <summary>
		/// Wires and hides the photo-flow controls. The constructor calls it after the album
		/// controls are set up and before the initial layout, so the later OnResize also positions
		/// these controls.
		/// </summary>
		private void LoadPhotoForm()
		{
			// Events
			MyBluetoothImage.OnComplete += new SimpleEventHandler(MyBluetoothImage_OnComplete);
			MyViewImages.OnView += new ThreadSafe.VInt(MyViewImages_OnView);
			MyViewImages.OnPrint += new SimpleEventHandler(MyViewImages_OnPrint);
			MyViewImages.OnBurn += new SimpleEventHandler(MyViewImages_OnBurn);
			MyChooseImages.OnComplete += new SimpleEventHandler(MyChooseImages_OnComplete);
			MyPreviewImages.OnComplete += new SimpleEventHandler(MyPreviewImages_OnComplete);
			MyChooseBurn.OnComplete += new SimpleEventHandler(MyChooseBurn_OnComplete);
			MyPrintSubOptions.OnComplete += new SimpleEventHandler(MyPrintSubOptions_OnComplete);
			MyPrintPhotoAgreement.OnComplete += new SimpleEventHandler(MyPrintPhotoAgreement_OnComplete);
			MyCDBurnAgreement.OnComplete += new SimpleEventHandler(MyCDBurnAgreement_OnComplete);
			MyBurner.OnComplete += new SimpleEventHandler(MyBurner_OnComplete);
			// Timer for Attract
			MyViewImages.MouseDown += new MouseEventHandler(Timeout_MouseDown);
			// Each mouse press on these screens restarts the inactivity countdown, so only idle
			// time counts toward the return to the attract screen.
			MyChooseImages.MouseDown += new MouseEventHandler(Timeout_MouseDown);
			MyPreviewImages.MouseDown += new MouseEventHandler(Timeout_MouseDown);
			MyChooseBurn.MouseDown += new MouseEventHandler(Timeout_MouseDown);
			MyFrameChoice.OnComplete += new SimpleEventHandler(MyFrameChoice_OnComplete);
			MyPhotoImageEditor.MouseDown += new MouseEventHandler(Timeout_MouseDown);
			MyPhotoImageEditor.OnFrameChoice+=new SimpleEventHandler(MyPhotoImageEditor_OnFrameChoice);
			MyPhotoImageEditor.OnAddText += new SimpleEventHandler(MyPhotoImageEditor_OnAddText);
			MyDirectPrintLogin.OnPin +=new SimpleEventHandler(MyDirectPrintLogin_OnPin);

			// Load display objects
			Controls.Add(MyBluetoothImage);
			Controls.Add(MyViewImages);
			Controls.Add(MyChooseImages);
			Controls.Add(MyPreviewImages);
			Controls.Add(MyChooseBurn);
			Controls.Add(MyPhotoImageEditor);
			Controls.Add(MyPrintSubOptions);
			Controls.Add(MyPrintPhotoAgreement);
			Controls.Add(MyCDBurnAgreement);
			Controls.Add(MyBurner);
			Controls.Add(MyDirectPrintLogin);

			// Every screen starts hidden; a Show method makes exactly one visible at a time.
			MyDirectPrintLogin.Visible = false;
			MyBurner.Visible = false;
			MyCDBurnAgreement.Visible = false;
			MyPrintPhotoAgreement.Visible = false;
			MyBluetoothImage.Visible = false;
			MyViewImages.Visible = false;
			MyPhotoImageEditor.Visible = false;
			MyChooseImages.Visible = false;
			MyPreviewImages.Visible = false;
			MyChooseBurn.Visible = false;
			MyPrintSubOptions.Visible = false;
			MyPhotoImageEditor.OnComplete += new SimpleEventHandler(MyPhotoImageEditor_OnComplete);
			// New photos from the radio transfer arrive on a background event; Radio_OnNewPhoto
			// marshals them to the UI thread.
			Radio.OnNewPhoto += new NewPhotoHandler(Radio_OnNewPhoto);
		}

		/// <summary>
		/// Accepts either the configured direct print PIN or the one worked out by TSPrintPin for
		/// this order; a wrong entry reports an error and clears the field so the user can type it
		/// again.
		/// </summary>
		private void MyDirectPrintLogin_OnPin(object Sender)
		{
			if ((MyDirectPrintLogin.Pin == Teltevex.Photo.Library.PrinterSettings.DirectPrintPin)||(MyDirectPrintLogin.Pin==MyDirectPrintLogin.CalcPin))
			{
				if (this.InvokeRequired)
				{
					Invoke(new ThreadSafe.VEmpty(TSPrintPhoto));
				}
				else
				{
					TSPrintPhoto();
				}
			}
			else
			{
				Errors.AddError("Direct Pin", "Unable to continue, the pin entered was not correct.", false);
				MyDirectPrintLogin.Pin = "";
			}
		}

		/// <summary>
		/// Drops the Bluetooth entries at the top of the history before showing the image list, so
		/// Back from the list does not return to the single received photo.
		/// </summary>
		private void MyBluetoothImage_OnComplete(object Sender)
		{
			while ((MyHistory.Count > 0) && (((MenuTypes)MyHistory[MyHistory.Count - 1]) == MenuTypes.Bluetooth)) MyHistory.RemoveAt(MyHistory.Count - 1);
			MyViewImages.Refresh(false);
			ShowPhotoMenu(MenuTypes.ViewImages);
		}

		private void Radio_OnNewPhoto(string Filename, string UserAddress)
		{
			// While the form loads from a fixed photos folder, radio photos are ignored.
			if (PrinterSettings.UsePhotosFolder) return;
			if (this.InvokeRequired)
				Invoke(new ThreadSafe.VStringString(TSNewPhoto), Filename, UserAddress);
			else
				TSNewPhoto(Filename, UserAddress);
		}

		/// <summary>
		/// Adds one received photo and shows it. When the form is idle on the attract or insert
		/// screen, a new session starts: the image list and copies are cleared and every other file
		/// in the photo's folder is deleted.
		/// </summary>
		private void TSNewPhoto( string Filename, string UserAddress)
		{
			if ((MyCurrentMenu == MyAttract)||(MyCurrentMenu == MyInsertMedia))
			{
				// Stop anything else
				Teltevex.Photo.Library.Images.Clear();
				Teltevex.Photo.Library.PrinterSettings.IClearCopies();
				// First get rid of others
				string Folder = Path.GetDirectoryName(Filename);
				string[] Files = Directory.GetFiles(Folder);
				for(int i=0; i<Files.Length; i++)
				{
					// Case-insensitive path compare, so the file that just arrived is kept even if
					// its name differs only in case.
					if (String.Compare(Files[i], Filename, true)!=0)
					{
						try
						{
							File.Delete(Files[i]);
						}
						catch{}
					}
				}
			}
			// second load this one
			MyBluetoothImage.CurrentImage = Images.Add(Filename, null);
			// Showing the Bluetooth screen stops the form's timeout; the screen runs its own
			// countdown, started next.
			ShowPhotoMenu(MenuTypes.Bluetooth);
			MyBluetoothImage.StartTimeout();
		}

		/// <summary>
		/// Decides what follows photo preview. Sub options are asked only when a PostCard or
		/// SocialBook size is selected. For example, two such options give a two-slot array and two
		/// PrintSubOptions screens. Without those sizes, PrintSubOptions keeps its last value,
		/// which TSLoadedAlbum and Exit leave empty.
		/// </summary>
		private void MyPreviewImages_OnComplete(object Sender)
		{
			// Check sub options here then print.
			if ((PrinterSettings.HasSelectedType(IPrintSizeType.PostCard))||(PrinterSettings.HasSelectedType(IPrintSizeType.SocialBook)))
			{
				int I = PrinterSettings.GetTotalOptions();
				PrintSubOptions = new string[I];
				PrintSubOptionIndex = 0;
				// With zero options the empty array stays and the flow goes straight to user
				// details or the agreement, the same way as when no such size is selected.
				if (I > 0)
				{
					ShowSubOption();
				}
				else
				{
					if (PrinterSettings.RequestUserDetails)
					{
						ShowPhotoMenu(MenuTypes.UserName);
					}
					else
					{
						StartAgreement();
					}
				}
			}
			else 
			{
				if (PrinterSettings.RequestUserDetails)
				{
					ShowPhotoMenu(MenuTypes.UserName);
				}
				else
				{
					StartAgreement();
				}
			}
		}

		private void MyPhotoImageEditor_OnFrameChoice(object Sender)
		{
			ShowPhotoMenu(MenuTypes.FrameChoice);
		}

		private void MyPhotoImageEditor_OnAddText(object Sender)
		{
			ShowPhotoMenu(MenuTypes.AddText);
		}

		/// <summary>
		/// The burner is started before its screen is shown; the history entry pushed here is what
		/// TSBurnerComplete looks for.
		/// </summary>
		private void MyCDBurnAgreement_OnComplete(object Sender)
		{
			MyBurner.Start();
			ShowPhotoMenu(MenuTypes.Burn);
		}

		/// <summary>
		/// The burner may finish on another thread, so completion is marshalled to the UI thread
		/// before history and controls are touched.
		/// </summary>
		private void MyBurner_OnComplete(object Sender)
		{
			if (this.InvokeRequired)
			{
				Invoke(new ThreadSafe.VEmpty(TSBurnerComplete));
			}
			else
			{
				TSBurnerComplete();
			}
		}

		/// <summary>
		/// Unwinds the history back to the image list after a burn. For [Title, AlbumPhotoChoice,
		/// ViewImages, ChooseBurn, CDBurnAgreement, Burn] the loop pops through ViewImages, leaving
		/// [Title, AlbumPhotoChoice], and ShowPhotoMenu pushes ViewImages again.
		/// </summary>
		private void TSBurnerComplete()
		{
			// Only acts if the burn screen is still current; if the user has already left it, the
			// completion changes nothing.
			if (((MenuTypes)MyHistory[MyHistory.Count - 1]) == MenuTypes.Burn)
			{
				bool KeepGoing = false;
				// The loop removes ViewImages too, because the ShowPhotoMenu call after it re-adds
				// it.
				do
				{
					KeepGoing = (((MenuTypes)MyHistory[MyHistory.Count - 1]) != MenuTypes.ViewImages);
					MyHistory.RemoveAt(MyHistory.Count - 1);
				} while(KeepGoing);
				ShowPhotoMenu(MenuTypes.ViewImages);
			}
		}

		private void MyChooseBurn_OnComplete(object Sender)
		{
			MyCDBurnAgreement.Refresh();
			ShowPhotoMenu(MenuTypes.CDBurnAgreement);
		}

		private void MyViewImages_OnBurn(object Sender)
		{
			MyChooseBurn.Refresh(true);
			ShowPhotoMenu(MenuTypes.ChooseBurn);
		}

		/// <summary>
		/// Goes to the PIN screen only when a PinCodePrint size is selected and a direct print PIN
		/// is configured; otherwise it prints at once.
		/// </summary>
		private void MyPrintPhotoAgreement_OnComplete(object Sender)
		{
			#region PIN CODE STUFF
			if ((PrinterSettings.HasSelectedType(IPrintSizeType.PinCodePrint))&&(!String.IsNullOrEmpty(PrinterSettings.DirectPrintPin)))
			{
				// Show Pin Code Screen
				if (this.InvokeRequired)
				{
					Invoke(new ThreadSafe.VEmpty(TSPrintPin));
				}
				else
				{
					TSPrintPin();
				}
			}
			else
			{
				if (this.InvokeRequired)
				{
					Invoke(new ThreadSafe.VEmpty(TSPrintPhoto));
				}
				else
				{
					TSPrintPhoto();
				}
			}
			#endregion
		}

		/// <summary>
		/// The PIN is worked out before the PIN screen appears, so CalcPin is already set when
		/// the user types; the receipt prints after the photos.
		/// </summary>
		private void TSPrintPin()
		{
			string NewPin = MyPrintMedia.PinReceipt(PrintSubOptions, MyUserName.Value, MyUserPhone.Value, false);
			System.Console.WriteLine("NewPin calculated");
			MyDirectPrintLogin.CalcPin = NewPin;
			ShowPhotoMenu(MenuTypes.PrintPin);
		}

		/// <summary>
		/// The print screen is shown before Start is called, so the toolbar and the timeout are
		/// already off while printing runs.
		/// </summary>
		private void TSPrintPhoto()
		{
			ShowPhotoMenu(MenuTypes.PrintMedia);
			MyPrintMedia.Start(PrintSubOptions, MyUserName.Value, MyUserPhone.Value, MyUserEMail.Value, MyUserAddressFirstLine.Value, MyUserAddressTown.Value, MyUserAddressPostalCode.Value, HasPromotion);
		}

		/// <summary>
		/// Stores the answer for the current option and moves on. With two options, index 0 is
		/// filled and the index becomes 1, which shows the second; after that the index becomes 2,
		/// equal to the length, so the flow continues to user details or the agreement.
		/// </summary>
		private void MyPrintSubOptions_OnComplete(object Sender)
		{
			PrintSubOptions[PrintSubOptionIndex] = MyPrintSubOptions.Value;
			PrintSubOptionIndex++;
			// Check if there is another one.
			if (PrintSubOptionIndex < PrintSubOptions.Length)
			{
				ShowSubOption();
			}
			else
			{
				// Take user detals
				if (PrinterSettings.RequestUserDetails)
				{
					ShowPhotoMenu(MenuTypes.UserName);
				}
				else
				{
					StartAgreement();
				}
			}
		}

		/// <summary>
		/// Shows the option at PrintSubOptionIndex, titled with its name and, if set, its time,
		/// e.g. a name and a time joined by ", ".
		/// </summary>
		private void ShowSubOption()
		{
			PrintSize Size = PrinterSettings.GetOption(PrintSubOptionIndex);
			string Text = Size.GetName();
			if (!String.IsNullOrEmpty(Size.Time))
			{
				Text += ", "+ Size.Time;
			}
			MyPrintSubOptions.Text = Text;
			MyPrintSubOptions.SetChoice(Size.Options);
			MyPrintSubOptions.Help = Client.Language.Get("OptionsHelp");
			ShowPhotoMenu(MenuTypes.PrintSubOptions);
		}

		private void MyChooseImages_OnComplete(object Sender)
		{
			MyPreviewImages.Refresh();
			ShowPhotoMenu(MenuTypes.PreviewImages);
		}

		private void MyViewImages_OnPrint(object Sender)
		{
			MyChooseImages.Refresh(true, MyViewImages.Folder);
			ShowPhotoMenu(MenuTypes.ChooseImages);
		}

		private void MyPhotoImageEditor_OnComplete(object Sender)
		{
			MyToolbar_OnBack(null);
		}

		/// <summary>
		/// Photo-flow screen switch. A MenuTypes value with no case here leaves MyCurrentMenu
		/// unchanged, so the old screen is hidden and shown again and only the history, toolbar,
		/// keyboards and timeout change.
		/// </summary>
		private void ShowPhotoMenu(MenuTypes NewMenu)
		{
			System.Console.WriteLine("Show Photo Menu "+NewMenu);
			Tools.Track(NewMenu.ToString());
			// LoadMedia is never recorded, so Back cannot land on it.
			if (NewMenu!=MenuTypes.LoadMedia) MyHistory.Add(NewMenu);
			RenderContainer OldMenu = MyCurrentMenu;
			bool ShowKeyboard = false;
			bool ShowNumericKeyboard = false;
			switch(NewMenu)
			{
				case MenuTypes.UserName:
					MyCurrentMenu = MyUserName;
					ShowKeyboard = AppSettings.TouchKeyboard;
					break;
				case MenuTypes.UserPhone:
					MyCurrentMenu = MyUserPhone;
					ShowNumericKeyboard = AppSettings.TouchKeyboard;
					break;
				case MenuTypes.UserEMail:
					MyCurrentMenu = MyUserEMail;
					ShowKeyboard = AppSettings.TouchKeyboard;
					break;
				case MenuTypes.UserAddressFirstLine:
					MyCurrentMenu = MyUserAddressFirstLine;
					ShowKeyboard = AppSettings.TouchKeyboard;
					break;
				case MenuTypes.UserAddressTown:
					MyCurrentMenu = MyUserAddressTown;
					ShowKeyboard = AppSettings.TouchKeyboard;
					break;
				case MenuTypes.UserAddressPostalCode:
					MyCurrentMenu = MyUserAddressPostalCode;
					ShowKeyboard = AppSettings.TouchKeyboard;
					break;
				case MenuTypes.PromotionCode:
					MyCurrentMenu = MyPromotionCode;
					ShowKeyboard = AppSettings.TouchKeyboard;
					break;
				case MenuTypes.Title:
					MyCurrentMenu = MyAttract;
					break;
				case MenuTypes.InsertMedia:
					MyCurrentMenu = MyInsertMedia;
					break;
				case MenuTypes.AlbumPhotoChoice:
					MyCurrentMenu = MyChoice;
					break;
				case MenuTypes.Bluetooth:
					MyCurrentMenu = MyBluetoothImage;
					break;
				case MenuTypes.ViewImages:
					MyCurrentMenu = MyViewImages;
					break;
				case MenuTypes.EditImage:
					MyCurrentMenu = MyPhotoImageEditor;
					break;
				case MenuTypes.PreviewImages:
					MyCurrentMenu = MyPreviewImages;
					break;
				case MenuTypes.ChooseImages:
					MyCurrentMenu = MyChooseImages;
					break;
				case MenuTypes.ChooseBurn:
					MyCurrentMenu = MyChooseBurn;
					break;
				case MenuTypes.PrintSubOptions:
					MyCurrentMenu = MyPrintSubOptions;
					break;
				case MenuTypes.AddText:
					MyCurrentMenu = MyAddText;
					ShowKeyboard = AppSettings.TouchKeyboard;
					break;
				case MenuTypes.Agreement:
					MyCurrentMenu = MyPrintPhotoAgreement;
					break;
				case MenuTypes.PrintMedia:
					MyCurrentMenu = MyPrintMedia;
					break;
				case MenuTypes.Burn:
					MyCurrentMenu = MyBurner;
					break;
				case MenuTypes.CDBurnAgreement:
					MyCurrentMenu = MyCDBurnAgreement;
					break;
				case MenuTypes.FrameChoice:
					MyCurrentMenu = MyFrameChoice;
					break;
				case MenuTypes.PrintPin:
					MyCurrentMenu = MyDirectPrintLogin;
					break;
			}
			// OldMenu can be null only if MyCurrentMenu was never set; the constructor sets it to
			// the attract screen before any switch.
			if (OldMenu!=null)
			{
				OldMenu.Visible = false;
			}
			// The toolbar, with Back and Exit, is hidden on the attract and printing screens, so a
			// print job cannot be left from the screen.
			MyToolbar.Visible = ((NewMenu!=MenuTypes.Title) && (NewMenu!=MenuTypes.PrintMedia));
			MyCurrentMenu.Visible = true;
			MyCurrentMenu.Focus();
			// Text screens get the full keyboard and the phone screen the numeric one, and only
			// when the touch keyboard setting is on; every other screen hides both.
			MyKeyboard.Visible = ShowKeyboard;
			MyNumericKeyboard.Visible = ShowNumericKeyboard;
			// No inactivity timeout on the attract, Bluetooth, printing or burning screens: the
			// first is already the target of Exit, Bluetooth runs its own countdown, and the last
			// two end through their own completion events.
			if ((MyCurrentMenu != MyAttract)&&(MyCurrentMenu != MyBluetoothImage)&&(MyCurrentMenu != MyPrintMedia)&&(MyCurrentMenu != MyBurner))
				{
				StartTimeout();
			}
			else
			{
				StopTimeout();
			}
		}

		/// <summary>
		/// Opens on the last display returned by Display.GetAllDisplays and builds the operator
		/// menu, the album-flow controls and their events before LoadPhotoForm adds the photo-flow
		/// controls.
		/// </summary>
		public PhotosLiveForm() : base("Teltevex PhotosLive", new System.Drawing.Icon(typeof(PhotosLiveForm), "PhotosLive.ico"), true, Display.GetAllDisplays()[Display.GetAllDisplays().Length-1]) 
		{
			AppSettings.PinpadPosition = PinpadPositions.Top;

			SetStyle(ControlStyles.UserMouse|ControlStyles.AllPaintingInWmPaint|ControlStyles.OptimizedDoubleBuffer|ControlStyles.ResizeRedraw, true);

			ContextMenu = new ContextMenu();
			SpareMenu = new ContextMenu();
			SpareMenu.MenuItems.Add(new MenuItemTitle("PhotosLive"));
			SpareMenu.MenuItems.Add(new MenuItemPlus("Preferences", Tico.xControlPanel, new EventHandler(OnMenuPress), Shortcut.F3, "F3"));
			SpareMenu.MenuItems.Add(new MenuItemPlus("Printer Settings", Tico.xNotepad, new EventHandler(OnMenuPress), Shortcut.F4, "F4"));
			SpareMenu.MenuItems.Add(new MenuItemPlus("FTP Status", Tico.xART8, new EventHandler(OnMenuPress), Shortcut.F6, "F6"));
			SpareMenu.MenuItems.Add(new MenuItemPlus("Styles", Tico.xPaint, new EventHandler(OnMenuPress), Shortcut.F8, "F8"));

			SpareMenu.MenuItems.Add(new MenuItemPlus("License", Tico.xCertificate, new EventHandler(OnMenuPress)));
			SpareMenu.MenuItems.Add(new MenuItemPlus("About", Tico.xPowerPoint, new EventHandler(OnMenuPress), Shortcut.CtrlI, "Ctrl+I"));
			// The web menu entry depends on the configured application name.
			if (AppSettings.AppName.StartsWith("PhotosLive"))
			{
				SpareMenu.MenuItems.Add(new MenuItemPlus("PhotosLive.com", Tico.xInternet, new EventHandler(OnMenuPress)));
			}
			else
			{
				SpareMenu.MenuItems.Add(new MenuItemPlus("TELTEVEX.com", Tico.xInternet, new EventHandler(OnMenuPress)));
			}
			// Updates has no click handler; it only groups the auto update toggle and the update
			// check.
			MenuItemPlus Updates = new MenuItemPlus("Updates", Tico.xDownload, null);
			SpareMenu.MenuItems.Add(Updates);
			AutoUpdate = new MenuItemPlus("Auto Update", Tico.xWizard, new EventHandler(OnMenuPress), Shortcut.CtrlShiftW, "Ctrl+Shift+W");
			AutoUpdate.Checked = AppSettings.AutoUpdate;
			Updates.MenuItems.Add(AutoUpdate);
			Updates.MenuItems.Add(new MenuItemPlus("Check For Updates", Tico.xInternet, new EventHandler(OnMenuPress), Shortcut.CtrlW, "Ctrl+W"));
			SpareMenu.MenuItems.Add(new MenuItemPlus("Help", Tico.xHelp, new EventHandler(OnMenuPress), Shortcut.F1, "F1"));
			SpareMenu.MenuItems.Add(new MenuItemPlus("Quit", Tico.xExit, new EventHandler(OnMenuPress), Shortcut.CtrlQ, "Ctrl+Q"));

			MyControlPanel = new ControlPanel(SpareMenu, Icon, 4, true);
			AppSettings.OnMenuLockChanged+=new SimpleEventHandler(AppSettings_OnMenuLockChanged);
			AppSettings.OnTouchKeyboardChanged+=new SimpleEventHandler(AppSettings_OnTouchKeyboardChanged);
			// With the menu locked, no context menu is attached; AppSettings_OnMenuLockChanged
			// repeats the same choice when the setting changes.
			if (AppSettings.MenuLock)
			{
				ContextMenu = null;
			}
			else
			{
				ContextMenu = SpareMenu;
			}
			((IAttract)MyAttract).OnStart+=new SimpleEventHandler(MyAttract_OnStart);

			// Both events are raised by the media loading code, which TSLoadMedia runs on its own
			// thread; their handlers use Invoke.
			Images.OnUpdate += new ThreadSafe.VEmpty(MyLoadMediaUpdate);
			LoadMedia2.OnCounted += new ThreadSafe.VEmpty(LoadMedia2_OnCounted);

			// Events for Printing
			MyPrintAlbumAgreement.OnComplete +=new SimpleEventHandler(MyPrintAlbumAgreement_OnComplete);
			MyPrintMedia.OnComplete += new SimpleEventHandler(MyPrintMedia_OnComplete);
			MyPrintCopies.OnComplete += new SimpleEventHandler(MyPrintCopies_OnComplete);
			MyImageEditor.MouseDown+=new MouseEventHandler(Timeout_MouseDown);
			MyAlbumTypes.OnSelected += new ThreadSafe.VInt(MyAlbumTypes_OnSelected);
			MyAlbumCovers.OnSelected += new VCover(MyAlbumCovers_OnSelected);
			MyChangeAlbumCover.OnSelected += new VCover(MyChangeAlbumCover_OnSelected);
			MyChoice.OnSelected += new ThreadSafe.VInt(MyChoice_OnSelected);
			MyThemeOptions.OnSelected+=new ThemeSelectedEventHandler(MyThemeOptions_OnSelected);
			MyThemeOptions.OnMoreBlank +=new SimpleEventHandler(MyThemeOptions_OnMoreBlank);
			MyThemeOptions.OnMoreFull += new SimpleEventHandler(MyThemeOptions_OnMoreFull);
			MyThemeSubOptions.OnSelected += new ThemeSelectedEventHandler(MyThemeSubOptions_OnSelected);
			MyAlbumEditor.OnLayoutPhotoEdit +=new LayoutPhotoEditHandler(MyAlbumEditor_OnLayoutPhotoEdit);
			MyAlbumEditor.OnChangeAlbumCover +=new SimpleEventHandler(MyAlbumEditor_OnChangeAlbumCover);
			MyAlbumEditor.OnLayoutTextEdit +=new LayoutTextEditHandler(MyAlbumEditor_OnLayoutTextEdit);
			MyAlbumEditor.OnLayoutTextColor +=new LayoutTextEditHandler(MyAlbumEditor_OnLayoutTextColor);
			MyAlbumEditor.OnLayoutTextFont+=new LayoutTextEditHandler(MyAlbumEditor_OnLayoutTextFont);
			MyAlbumEditor.OnLayoutTextFontSize+=new LayoutTextEditHandler(MyAlbumEditor_OnLayoutTextFontSize);
			MyAlbumEditor.OnLayoutTextBackColor+=new LayoutTextEditHandler(MyAlbumEditor_OnLayoutTextBackColor);
			MyAlbumEditor.OnLayoutPhotoFrame+=new LayoutPhotoEditHandler(MyAlbumEditor_OnLayoutPhotoFrame);
			MyAlbumEditor.OnLayoutPhotoBorder+=new LayoutPhotoEditHandler(MyAlbumEditor_OnLayoutPhotoBorder);
			MyBorderChoice.OnComplete+=new SimpleEventHandler(MyBorderChoice_OnComplete);
			MyBorderApply.OnSelect+=new SimpleEventHandler(MyBorderApply_OnSelect);
			MyAlbumEditor.OnComplete += new SimpleEventHandler(MyAlbumEditor_OnComplete);
			MyAlbumEditor.OnSave += new SimpleEventHandler(MyAlbumEditor_OnSave);
			MyAlbumEditor.MouseDown +=new MouseEventHandler(MyAlbumEditor_MouseDown);
			MyAlbumEditor.OnLayoutPageBackColorEdit+=new SimpleEventHandler(MyAlbumEditor_OnLayoutPageBackColorEdit);
			MyAlbumPreview.OnComplete += new SimpleEventHandler(MyAlbumPreview_OnComplete);
			MyAlbumPreview.MouseDown +=new MouseEventHandler(MyAlbumPreview_MouseDown);

			MyPageBackgroundColor.OnComplete +=new SimpleEventHandler(MyPageBackgroundColor_OnComplete);
			MyPageBackgroundImage.OnComplete +=new SimpleEventHandler(MyPageBackgroundImage_OnComplete);
			MyLayoutTextColor.OnComplete += new SimpleEventHandler(MyLayoutTextColor_OnComplete);
			MyLayoutTextBackColor.OnComplete += new SimpleEventHandler(MyLayoutTextBackColor_OnComplete);
			MyLayoutFontSize.OnComplete += new SimpleEventHandler(MyLayoutFontSize_OnComplete);
			MyLayoutFont.OnComplete += new SimpleEventHandler(MyLayoutFont_OnComplete);
			MyImageEditor.OnFrameChoice += new SimpleEventHandler(MyImageEditor_OnFrameChoice);
			MyConfirmExit.OnNo +=new SimpleEventHandler(MyConfirmExit_OnNo);
			MyConfirmExit.OnYes +=new SimpleEventHandler(MyConfirmExit_OnYes);
			MyAlbumFrameChoice.OnComplete += new SimpleEventHandler(MyAlbumFrameChoice_OnComplete);
      MyAlbumSavePDFChoice.OnYes+=new SimpleEventHandler(MyAlbumSavePDFChoice_OnYes);
      MyAlbumSavePDFChoice.OnNo+=new SimpleEventHandler(MyAlbumSavePDFChoice_OnNo);
      // Both name boxes start with the same default name; GetNextAlbumName does not advance the
      // counter.
      MyAlbumSaveName.Value = GetNextAlbumName();
      MyAlbumSavePDFName.Value = GetNextAlbumName();
      MyAlbumSaving.OnComplete += new SimpleEventHandler(MyAlbumSaving_OnComplete);
      MyAlbumLoading.OnSelected += new ThreadSafe.VString(MyAlbumLoading_OnSelected);

			Controls.Add(MyAttract);
			Controls.Add(MyInsertMedia);
			Controls.Add(MyToolbar);
			Controls.Add(MyImageEditor);
			Controls.Add(MyUserName);
			Controls.Add(MyUserPhone);
			Controls.Add(MyUserEMail);
			Controls.Add(MyAlbumSaveName);
			Controls.Add(MyAlbumSavePDFName);
			Controls.Add(MyAlbumSaving);
			Controls.Add(MyAlbumLoading);
			Controls.Add(MyAlbumSavePDFChoice);
			Controls.Add(MyAlbumSavePDFCheck);
			Controls.Add(MyAlbumSavePDF);
			Controls.Add(MyUserAddressFirstLine);
			Controls.Add(MyUserAddressPostalCode);
			Controls.Add(MyPromotionCode);
			Controls.Add(MyUserAddressTown);
			Controls.Add(MyEditAlbumText);
			Controls.Add(MyAddText);
			Controls.Add(MyKeyboard);
			Controls.Add(MyNumericKeyboard);
			Controls.Add(MyPrintAlbumAgreement);
			Controls.Add(MyPrintMedia);
			Controls.Add(MyPrintCopies);
			Controls.Add(MyAlbumTypes);
			Controls.Add(MyAlbumCovers);
			Controls.Add(MyChangeAlbumCover);
			Controls.Add(MyChoice);
			Controls.Add(MyThemeOptions);
			Controls.Add(MyThemeSubOptions);
			Controls.Add(MyAlbumEditor);
			Controls.Add(MyAlbumPreview);
			Controls.Add(MyPageBackgroundChoice);
			Controls.Add(MyPageBackgroundApply);
			Controls.Add(MyPageBackgroundColor);
			Controls.Add(MyPageBackgroundImage);
			Controls.Add(MyLayoutTextColor);
			Controls.Add(MyLayoutTextBackColor);
			Controls.Add(MyLayoutFontSize);
			Controls.Add(MyLayoutFont);
			Controls.Add(MyFrameChoice);
			Controls.Add(MyAlbumFrameChoice);
			Controls.Add(MyBorderChoice);
			Controls.Add(MyBorderApply);

			MyAlbumFrameChoice.Visible = false;
			MyBorderChoice.Visible = false;
			MyBorderApply.Visible = false;
			MyFrameChoice.Visible = false;
			MyLayoutFont.Visible = false;
			MyLayoutFontSize.Visible = false;
			MyLayoutTextColor.Visible = false;
			MyLayoutTextBackColor.Visible = false;
			MyPrintCopies.Visible = false;
			MyPrintMedia.Visible = false;
			MyPrintAlbumAgreement.Visible = false;
			MyKeyboard.Visible = false;
			MyNumericKeyboard.Visible = false;
			MyInsertMedia.Visible = false;
			MyToolbar.Visible = false;
			MyImageEditor.Visible = false;

			MyKeyboard.SingleLine = true;
			MyUserName.Visible = false;
			MyEditAlbumText.Visible = false;
			MyAlbumTypes.Visible = false;
			MyAlbumCovers.Visible = false;
			MyChangeAlbumCover.Visible = false;
			MyChoice.Visible = false;
			MyThemeOptions.Visible = false;
			MyThemeSubOptions.Visible = false;
			MyAlbumEditor.Visible = false;
			MyAlbumPreview.Visible = false;
			MyPageBackgroundColor.Visible = false;
			MyPageBackgroundImage.Visible = false;
			MyPageBackgroundChoice.Visible = false;
			MyPageBackgroundApply.Visible = false;
      MyAlbumSavePDFChoice.Visible = false;
      MyAlbumSavePDFCheck.Visible = false;
      MyAlbumSavePDF.Visible = false;


      MyAlbumSavePDF.OnComplete+=new SimpleEventHandler(MyAlbumSavePDF_OnComplete);
      MyAlbumSavePDFCheck.OnComplete+=new SimpleEventHandler(MyAlbumSavePDFCheck_OnComplete);
			MyPageBackgroundApply.OnSelect +=new SimpleEventHandler(MyPageBackgroundApply_OnSelect);
			MyPageBackgroundChoice.OnSelect +=new SimpleEventHandler(MyPageBackgroundChoice_OnSelect);

			MyLayoutFontSize.SetChoice(new string[]{"~FontSizeXSmall", "~FontSizeSmall", "~FontSizeMedium", "~FontSizeLarge", "~FontSizeXLarge"});
			MyLayoutFontSize.Text = Client.Language.Get("LayoutFontSize");
			MyUserName.Text = Language.Get("DetailsName");
			MyUserName.Help = Language.Get("DetailsNameHelp");
			MyUserName.Required = true;
			MyUserName.OnComplete+=new SimpleEventHandler(MyUserName_OnComplete);

			MyUserPhone.Visible = false;
			MyUserPhone.Text = Language.Get("DetailsNumber");
			MyUserPhone.Help = Language.Get("DetailsNumberHelp");
			MyUserPhone.Required = true;
			MyUserPhone.OnComplete+=new SimpleEventHandler(MyUserPhone_OnComplete);

			MyUserEMail.Visible = false;
			MyUserEMail.Text = Language.Get("DetailsEMail");
			MyUserEMail.Help = Language.Get("DetailsEMailHelp");
			MyUserEMail.Required = false;
			MyUserEMail.OnComplete+=new SimpleEventHandler(MyUserEMail_OnComplete);

			MyAlbumSaveName.Visible = false;
			MyAlbumSaveName.Text = Language.Get("AlbumSave");
			MyAlbumSaveName.Help = Language.Get("AlbumSaveHelp");
			MyAlbumSaveName.Required = true;
			MyAlbumSaveName.OnComplete+=new SimpleEventHandler(MyAlbumSaveName_OnComplete);

			MyAlbumSavePDFName.Visible = false;
			MyAlbumSavePDFName.Text = Language.Get("AlbumSavePDF");
			MyAlbumSavePDFName.Help = Language.Get("AlbumSavePDFHelp");
			MyAlbumSavePDFName.Required = true;
      MyAlbumSavePDFName.OnComplete+=new SimpleEventHandler(MyAlbumSavePDFName_OnComplete);
			MyAlbumSaving.Visible = false;
			MyAlbumLoading.Visible = false;

			MyUserAddressFirstLine.Visible = false;
			MyUserAddressFirstLine.Text = Language.Get("DetailsAddressFirstLine");
			MyUserAddressFirstLine.Help = Language.Get("DetailsAddressFirstLineHelp");
			MyUserAddressFirstLine.Required = true;
			MyUserAddressFirstLine.OnComplete+=new SimpleEventHandler(MyUserAddressFirstLine_OnComplete);
			MyUserAddressTown.Visible = false;
			MyUserAddressTown.Text = Language.Get("DetailsAddressTown");
			MyUserAddressTown.Help = Language.Get("DetailsAddressTownHelp");
			MyUserAddressTown.Required = true;
			MyUserAddressTown.OnComplete+=new SimpleEventHandler(MyUserAddressTown_OnComplete);
			MyUserAddressPostalCode.Visible = false;
			MyUserAddressPostalCode.Text = Language.Get("DetailsAddressPostalCode");
			MyUserAddressPostalCode.Help = Language.Get("DetailsAddressPostalCodeHelp");
			MyUserAddressPostalCode.Required = true;
			MyUserAddressPostalCode.OnComplete+=new SimpleEventHandler(MyUserAddressPostalCode_OnComplete);
			MyPromotionCode.Visible = false;
			MyPromotionCode.Text = Language.Get("PromotionCode");
			MyPromotionCode.Help = Language.Get("PromotionCodeHelp", PrinterSettings.PromotionPercent);
			MyPromotionCode.Required = false;
			MyPromotionCode.OnComplete+=new SimpleEventHandler(MyPromotionCode_OnComplete);

			MyEditAlbumText.Text = Language.Get("AlbumEditText");
			MyEditAlbumText.Help = Language.Get("AlbumEditTextHelp");
			MyEditAlbumText.Required = false;
			MyEditAlbumText.OnComplete+=new SimpleEventHandler(MyEditAlbumText_OnComplete);

			MyImageEditor.OnAddText+=new SimpleEventHandler(MyImageEditor_OnAddText);

			MyAddText.Visible = false;
			MyAddText.Text = Language.Get("EditText");
			MyAddText.Help = Language.Get("AddTextHelp");
			MyAddText.Required = true;
			MyAddText.OnComplete+=new SimpleEventHandler(MyAddText_OnComplete);

			MyToolbar.OnExit +=new SimpleEventHandler(MyToolbar_OnExit);
			MyToolbar.OnBack +=new SimpleEventHandler(MyToolbar_OnBack);
			MyImageEditor.OnComplete +=new SimpleEventHandler(MyImageEditor_OnComplete);

			// Starts on the attract screen without going through a Show method, so the history
			// entry is added by hand below.
			MyCurrentMenu = MyAttract;

			// Style Stuff
			BackColor = Style.BackgroundColor;
			Style.OnStyleChanged +=new SimpleEventHandler(Style_OnStyleChanged);
			MyDriveMonitor.OnInsertMedia +=new DriveChange(MyDriveMonitor_OnInsertMedia);
			MyDriveMonitor.OnRemoveMedia +=new DriveChange(MyDriveMonitor_OnRemoveMedia);
			MyBadCode.OnNo += new SimpleEventHandler(MyBadCode_OnNo);
			MyBadCode.OnYes += new SimpleEventHandler(MyBadCode_OnYes);


			LoadPhotoForm();
			// Seeds the history with Title, matching the state Exit leaves after
			// ShowAlbumMenu(Title).
			MyHistory.Add(MenuTypes.Title);
			// Lays out every child, including the photo-flow controls added by LoadPhotoForm just
			// above.
			OnResize(null);
			// Key_OnSendKey forwards key strings from the key source to the focused control
			// through SendKeys.
			Key.OnSendKey +=new SimpleEventHandler(Key_OnSendKey);
    }

    /// <summary>
    /// The chosen frame arrives as the Sender object; after adding it, Back returns to the album
    /// editor.
    /// </summary>
    private void MyAlbumFrameChoice_OnComplete(object Sender)
    {
      MyAlbumEditor.AddFrame((Frame)Sender);
      MyToolbar_OnBack(this);
    }

    /// <summary>
    /// Choice 0 starts the album flow; any other value opens the photo list in photo mode.
    /// </summary>
    private void MyChoice_OnSelected(int Value)
    {
      if (Value==0) 
      {
        IsAlbum = true;
        ShowAlbumMenu(MenuTypes.AlbumTypes);
      }
      else 
      {
        IsAlbum = false;
        MyViewImages.Refresh(true);
        ShowPhotoMenu(MenuTypes.ViewImages);
      }
    }

    /// <summary>
    /// After the PDF name is checked, the order continues to the agreement with HasSavePDF already
    /// true.
    /// </summary>
    private void MyAlbumSavePDFCheck_OnComplete(object Sender)
    {
      StartAgreement();
    }

    /// <summary>
    /// Saving the PDF is the last step of an album order, so it ends the session.
    /// </summary>
    private void MyAlbumSavePDF_OnComplete(object Sender)
    {
      Exit();
    }

    private void MyAlbumSavePDFChoice_OnNo(object Sender)
    {
      HasSavePDF = false;
      StartAgreement();
    }

    private void MyAlbumSavePDFChoice_OnYes(object Sender)
    {
      HasSavePDF = true;
      ShowAlbumMenu(MenuTypes.SaveAlbumPDFName);
    }

		/// <summary>
		/// Only closes the bad code prompt, leaving the promotion code screen current so another
		/// code can be entered.
		/// </summary>
		private void MyBadCode_OnYes(object Sender)
		{
			HideGhost();
		}

		/// <summary>
		/// Gives up the promotion and continues as if no code was entered, including the
		/// save-as-PDF step for albums when PDF saving is allowed and PrinterSettings.Type equals
		/// 3.
		/// </summary>
		private void MyBadCode_OnNo(object Sender)
		{
			HideGhost();
			HasPromotion = false;
			if ((IsAlbum)&&(PrinterSettings.AllowSaveAlbumPDF)&&(PrinterSettings.Type==3))
			{
        HasSavePDF = false;
        ShowAlbumMenu(MenuTypes.SaveAlbumPDFChoice);
			}
			else
			{
				StartAgreement();
			}
		}

		/// <summary>
		/// Shared entry to the agreement for both flows. When no agreement is required, the
		/// agreement's completion handler is called directly with the agreement control as sender,
		/// so printing starts at once.
		/// </summary>
		private void StartAgreement()
		{
			// The order date is set first, so the album agreement can show MyPrintMedia.OrderId.
			MyPrintMedia.SetOrderDate();
			if (IsAlbum)
			{
				if (PrinterSettings.RequestAgreement)
				{
          MyPrintAlbumAgreement.Refresh(MyThemeOptions.Album, MyAlbumEditor.CurrentLayout, MyAlbumEditor.Cover, HasPromotion, HasSavePDF, MyPrintMedia.OrderId);
					ShowAlbumMenu(MenuTypes.Agreement);
				}
				else
				{
					MyPrintAlbumAgreement_OnComplete(MyPrintAlbumAgreement);
				}
			}
			else
			{
				if (PrinterSettings.RequestAgreement)
				{
					MyPrintPhotoAgreement.HasPromotion = HasPromotion;
					ShowPhotoMenu(MenuTypes.Agreement);
				}
				else
				{
					MyPrintPhotoAgreement_OnComplete(MyPrintPhotoAgreement);
				}
			}
		}

    /// <summary>
    /// Opens a saved album archive. For a file "Holiday.zip" both name boxes become "Holiday"; the
    /// archive is extracted with FastZip into a LoadAlbum folder under the system temp path, and
    /// its Album.xml is parsed into a Layout that the editor shows.
    /// </summary>
    private void MyAlbumLoading_OnSelected(string Value)
    {
      try
      {
        MyAlbumSaveName.Value = Path.GetFileNameWithoutExtension(Value);
        MyAlbumSavePDFName.Value = Path.GetFileNameWithoutExtension(Value);
        FastZip Zipper = new FastZip();
        string SysTemp = Path.GetTempPath();
        string TempFolder = SysTemp+"LoadAlbum\\";
        // Any earlier extraction is removed first, so files from a previous album cannot mix with
        // this one.
        if (Directory.Exists(TempFolder))
        {
          Directory.Delete(TempFolder, true);
        }
        Directory.CreateDirectory(TempFolder);
        Zipper.ExtractZip(Value, TempFolder, null);
        System.Xml.XmlDocument AlbumDoc = new System.Xml.XmlDocument();
        AlbumDoc.Load(TempFolder+"Album.xml");
        Layout LoadedLayout = new Layout(AlbumDoc.DocumentElement, TempFolder);
        MyThemeOptions.Album = LoadedLayout.LoadedAlbum;
				MySelectedCover = null;
				MyAlbumEditor.Cover = null;
				// The cover is reset first and restored only when the document element has a cover
				// attribute, so an album saved without one loads with no cover.
				if (AlbumDoc.DocumentElement.Attributes["cover"]!=null)
				{
					string CoverId = AlbumDoc.DocumentElement.Attributes["cover"].Value;
					MySelectedCover = AlbumSettings.GetCover(CoverId);
					MyAlbumEditor.Cover = MySelectedCover;
				}
        // The final false argument is the one the theme screens pass as true; the loaded layout's
        // HasFull flag sets the full mode.
        MyAlbumEditor.Refresh(LoadedLayout, LoadedLayout.HasFull, false);
        ShowAlbumMenu(MenuTypes.AlbumEditor);
      }
      catch (Exception ex)
      {
        // Any failure while extracting, parsing or building the layout is reported and the album
        // loading screen stays current.
        Errors.AddError("Load Album", ex.Message, true);
      }
    }

    /// <summary>
    /// Drops the AlbumSaving entry. Back then removes AlbumSaveName, reads the screen before it
    /// (the album editor) and shows it, so [.., AlbumEditor, AlbumSaveName, AlbumSaving] ends at
    /// [.., AlbumEditor].
    /// </summary>
    private void MyAlbumSaving_OnComplete(object Sender)
		{
      MyHistory.RemoveAt(MyHistory.Count-1);
			MyToolbar_OnBack(this);
		}

		/// <summary>
		/// The same text screen serves both editors; IsAlbum picks which one receives the text
		/// before returning.
		/// </summary>
		private void MyAddText_OnComplete(object Sender)
		{
			if (IsAlbum)
			{
				MyImageEditor.AddText(MyAddText.Value);
			}
			else
			{
				MyPhotoImageEditor.AddText(MyAddText.Value);
			}
			MyToolbar_OnBack(this);
		}

		private void MyImageEditor_OnAddText(object Sender)
		{
			System.Console.WriteLine("Add Text");
			ShowAlbumMenu(MenuTypes.AddText);
		}

		/// <summary>
		/// Raised when media loading has counted its files, possibly on the loader thread.
		/// </summary>
		private void LoadMedia2_OnCounted()
		{
			if (InvokeRequired)
			{
				Invoke(new ThreadSafe.VEmpty(TSLoadedAlbum));
			}
			else
			{
				TSLoadedAlbum();
			}
		}

		private void MyLoadMediaUpdate()
		{
			System.Console.WriteLine("Load Media Update");
			if (InvokeRequired)
			{
				Invoke(new ThreadSafe.VEmpty(TSUpdate));
			}
			else
			{
				TSUpdate();
			}
		}

		private void MyConfirmExit_OnYes(object Sender)
		{
			Exit();
		}

		private void MyConfirmExit_OnNo(object Sender)
		{
			HideGhost();
		}

		/// <summary>
		/// Refreshes every list that shows loaded images or album data when the image set changes.
		/// The attract screen is not repainted, and any exception from the repaint is ignored.
		/// </summary>
		private void TSUpdate()
		{
			MyAlbumTypes.Refresh();
			MyAlbumCovers.Refresh();
			MyChangeAlbumCover.Refresh();
			MyChoice.Refresh();
			MyThemeOptions.Refresh();
			MyAlbumEditor.Refresh();
			MyViewImages.Refresh(false);
			MyChooseBurn.Refresh(false);
			MyChooseImages.Refresh(false, null);
			try
			{
				if ((MyCurrentMenu!=null) && (MyCurrentMenu!=MyAttract))
				{
					MyCurrentMenu.Invalidate();
				}
			}
			catch{}

		}

    /// <summary>
    /// Decides the first screen after media loading. With at least one file found, it offers photo
    /// or album when photo printing is allowed and otherwise goes straight to album types; with
    /// none, the session ends.
    /// </summary>
    private void TSLoadedAlbum()
    {
      // Clears any sub option answers from an earlier session.
      PrintSubOptions = new string[0];
      if (LoadMedia2.Total>0)
      {
        if (PrinterSettings.AllowPrintPhotos)
        {
          ShowAlbumMenu(MenuTypes.AlbumPhotoChoice);
        }
        else 
        {
          IsAlbum = true;
          ShowAlbumMenu(MenuTypes.AlbumTypes);
        }
      }
      else 
      {
        Exit();
      }
    }

		/// <summary>
		/// The Sender carries the key string; it is cast and passed to SendKeys on the UI thread.
		/// </summary>
		private void Key_OnSendKey(object Sender)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new ThreadSafe.VString(SendKey), (string)Sender);
			}
			else
			{
				SendKey((string)Sender);
			}
		}

		/// <summary>
		/// Failures from SendKeys.Send are ignored, so a bad key string does nothing.
		/// </summary>
		private void SendKey(string Key)
		{
			try
			{
				SendKeys.Send(Key);
			}
			catch{}
		}


    /// <summary>
    /// Stores the picked image path; MyPageBackgroundApply_OnSelect uses it when the choice screen
    /// was not set to colour.
    /// </summary>
    private void MyPageBackgroundImage_OnComplete(object Sender)
    {
      PageBackImage = (string)Sender;
      ShowAlbumMenu(MenuTypes.PageBackgroundApply);
    }

		/// <summary>
		/// Applies the stored colour or image to the chosen sides. The colour or image screen and
		/// the apply screen are both removed from the history here. Back then removes
		/// PageBackgroundChoice and returns to the editor: [.., AlbumEditor, PageBackgroundChoice,
		/// PageBackgroundColor, PageBackgroundApply] ends at [.., AlbumEditor].
		/// </summary>
		private void MyPageBackgroundApply_OnSelect(object Sender)
		{
			if (MyPageBackgroundChoice.ChangeColor)
			{
				MyAlbumEditor.ChangeBackColor(PageBackColor, MyPageBackgroundApply.ApplyToAll, MyPageBackgroundApply.ApplyToLeft, MyPageBackgroundApply.ApplyToRight);
			}
			else 
			{
				MyAlbumEditor.ChangeBackImage(PageBackImage, MyPageBackgroundApply.ApplyToAll, MyPageBackgroundApply.ApplyToLeft, MyPageBackgroundApply.ApplyToRight);
			}
			MyHistory.RemoveAt(MyHistory.Count-1);
			MyHistory.RemoveAt(MyHistory.Count-1);
			MyToolbar_OnBack(this);
		}

		private void MyPageBackgroundChoice_OnSelect(object Sender)
		{
			if (MyPageBackgroundChoice.ChangeColor)
			{
				ShowAlbumMenu(MenuTypes.PageBackgroundColor);
			}
			else 
			{
				ShowAlbumMenu(MenuTypes.PageBackgroundImage);
			}
		}

		/// <summary>
		/// Captures the current page's double flag and the layout's fold, so the apply screen can
		/// offer the matching sides before the choice screen is shown.
		/// </summary>
		private void MyAlbumEditor_OnLayoutPageBackColorEdit(object Sender)
		{
			PageBackDouble = MyAlbumEditor.CurrentPage.Double;
			PageBackFold = MyAlbumEditor.CurrentLayout.Fold;
			MyPageBackgroundApply.Refresh(PageBackDouble, PageBackFold);
			ShowAlbumMenu(MenuTypes.PageBackgroundChoice);
		}

		/// <summary>
		/// The chosen style arrives as the Sender and is stored until MyBorderApply_OnSelect
		/// applies it.
		/// </summary>
		private void MyBorderChoice_OnComplete(object Sender)
		{
			MyBorderStyle = (PhotoStyles)Sender;
			ShowAlbumMenu(MenuTypes.BorderApply);
		}

		private void MyAlbumEditor_OnLayoutPhotoFrame(LayoutPhoto Photo)
		{
			ShowAlbumMenu(MenuTypes.AlbumFrameChoice);
		}

		private void MyAlbumEditor_OnLayoutPhotoBorder(LayoutPhoto Photo)
		{
			ShowAlbumMenu(MenuTypes.BorderChoice);
		}

		private void MyBorderApply_OnSelect(object Sender)
		{
			MyAlbumEditor.ChangeBorder(MyBorderStyle, MyBorderApply.BorderAll);
			// The Apply entry is dropped here, and Back then removes BorderChoice: [.., AlbumEditor,
			// BorderChoice, BorderApply] ends at [.., AlbumEditor].
			MyHistory.RemoveAt(MyHistory.Count-1);
			MyToolbar_OnBack(this);
		}

		/// <summary>
		/// The chosen colour arrives as the Sender; setting it on CurrentEditText changes the block
		/// the editor raised the event for.
		/// </summary>
		private void MyLayoutTextBackColor_OnComplete(object Sender)
		{
			CurrentEditText.FillColor = (Color)Sender;
			MyToolbar_OnBack(this);
		}

		private void MyAlbumEditor_OnLayoutTextBackColor(LayoutText Txt)
		{
			CurrentEditText = Txt;
			ShowAlbumMenu(MenuTypes.EditLayoutTextBackColor);
		}

		private void MyImageEditor_OnFrameChoice(object Sender)
		{
			ShowAlbumMenu(MenuTypes.FrameChoice);
		}

		/// <summary>
		/// Frames chosen from the shared frame screen go to the album image editor or the photo
		/// editor, depending on IsAlbum.
		/// </summary>
		private void MyFrameChoice_OnComplete(object Sender)
		{
			if (IsAlbum)
			{
				MyImageEditor.AddFrame((Frame)Sender);
			}
			else
			{
				MyPhotoImageEditor.AddFrame((Frame)Sender);
			}
			MyToolbar_OnBack(this);
		}

		private void MyLayoutFont_OnComplete(object Sender)
		{
			CurrentEditText.FontName = MyLayoutFont.FontName;
			MyToolbar_OnBack(this);
		}

		/// <summary>
		/// Maps a choice back to a size name. For "~FontSizeLarge", Substring(9) removes the
		/// nine-character "~FontSize" prefix and ToLower gives "large".
		/// </summary>
		private void MyLayoutFontSize_OnComplete(object Sender)
		{
			CurrentEditText.FontSize = MyLayoutFontSize.Value.Substring(9).ToLower();
			MyToolbar_OnBack(this);
		}

		private void MyAlbumEditor_OnLayoutTextFontSize(LayoutText Txt)
		{
			CurrentEditText = Txt;
			ShowAlbumMenu(MenuTypes.EditLayoutFontSize);
		}

		private void MyAlbumEditor_OnLayoutTextFont(LayoutText Txt)
		{
			CurrentEditText = Txt;
			ShowAlbumMenu(MenuTypes.EditLayoutFont);
		}

		private void MyLayoutTextColor_OnComplete(object Sender)
		{
			CurrentEditText.TextColor = (Color)Sender;
			MyToolbar_OnBack(this);
		}

		private void MyAlbumEditor_OnLayoutTextColor(LayoutText Txt)
		{
			CurrentEditText = Txt;
			ShowAlbumMenu(MenuTypes.EditLayoutTextColor);
		}


    /// <summary>
    /// Shows the saving screen and pumps messages, then waits 500 ms so the screen is painted
    /// before Refresh runs on this thread with the editor, the chosen name and the cover name, or
    /// null when there is no cover.
    /// </summary>
    private void MyAlbumSaveName_OnComplete(object Sender)
    {
      MyAlbumSaving.Reset();
      ShowAlbumMenu(MenuTypes.AlbumSaving);
      Invalidate();
      Application.DoEvents();
      System.Threading.Thread.Sleep(500);
			if (MySelectedCover==null)
			{
				MyAlbumSaving.Refresh(MyAlbumEditor, MyAlbumSaveName.Value, null);
			}
			else
			{
				MyAlbumSaving.Refresh(MyAlbumEditor, MyAlbumSaveName.Value, MySelectedCover.Name);
			}
    }

    /// <summary>
    /// The PDF name is passed to the check screen; that screen's completion leads on to
    /// StartAgreement.
    /// </summary>
    private void MyAlbumSavePDFName_OnComplete(object Sender)
    {
      MyAlbumSavePDFCheck.Refresh(MyAlbumSavePDFName.Value);
      ShowAlbumMenu(MenuTypes.SaveAlbumPDFCheck);
    }

		/// <summary>
		/// The user detail screens chain name, phone, e-mail, address line, town and postal code.
		/// Their handlers call ShowAlbumMenu in both flows, which is why both Show methods map
		/// these MenuTypes values to the same controls.
		/// </summary>
		private void MyUserEMail_OnComplete(object Sender)
		{
			ShowAlbumMenu(MenuTypes.UserAddressFirstLine);
		}

		private void MyUserAddressFirstLine_OnComplete(object Sender)
		{
			ShowAlbumMenu(MenuTypes.UserAddressTown);
		}

		private void MyUserAddressTown_OnComplete(object Sender)
		{
			ShowAlbumMenu(MenuTypes.UserAddressPostalCode);
		}

		/// <summary>
		/// Last step of the user details, also called directly when details are not requested. It
		/// clears HasPromotion and asks for a promotion code only when a code is configured and its
		/// percent lies between 1 and 99.
		/// </summary>
		private void MyUserAddressPostalCode_OnComplete(object Sender)
		{
			HasPromotion = false;
			if ((!String.IsNullOrEmpty(PrinterSettings.PromotionCode))&&(PrinterSettings.PromotionPercent > 0)&&(PrinterSettings.PromotionPercent < 100))
			{
				MyPromotionCode.Help = Language.Get("PromotionCodeHelp", PrinterSettings.PromotionPercent);
				ShowAlbumMenu(MenuTypes.PromotionCode);
			}
			else
			{
        // Album orders are offered the save-as-PDF step when PDF saving is allowed and
        // PrinterSettings.Type equals 3; everything else goes to the agreement.
        if ((IsAlbum)&&(PrinterSettings.AllowSaveAlbumPDF)&&(PrinterSettings.Type==3))
        {
          HasSavePDF = false;
          ShowAlbumMenu(MenuTypes.SaveAlbumPDFChoice);
        }
        else
        {
				  StartAgreement();
        }
      }
		}

		/// <summary>
		/// A non-empty code that differs from the configured one after trimming and ignoring case
		/// opens the bad code prompt as a ghost over this screen. An empty code or a match
		/// continues, with HasPromotion true only for the match.
		/// </summary>
		private void MyPromotionCode_OnComplete(object Sender)
		{
			if ((!String.IsNullOrEmpty(MyPromotionCode.Value.Trim()))&&(MyPromotionCode.Value.Trim().ToLower() != PrinterSettings.PromotionCode.Trim().ToLower()))
			{
				ShowGhost(MyBadCode);
			}
			else
			{
				HasPromotion = (!String.IsNullOrEmpty(MyPromotionCode.Value.Trim()));
        if ((IsAlbum)&&(PrinterSettings.AllowSaveAlbumPDF)&&(PrinterSettings.Type==3))
        {
          HasSavePDF = false;
          ShowAlbumMenu(MenuTypes.SaveAlbumPDFChoice);
        }
        else
        {
				  StartAgreement();
        }
			}
		}

		private void MyPageBackgroundColor_OnComplete(object Sender)
		{
			PageBackColor = (Color)Sender;
			ShowAlbumMenu(MenuTypes.PageBackgroundApply);
		}

		/// <summary>
		/// Both theme screens load the chosen layout into the editor with the third argument true,
		/// unlike the loaded album path.
		/// </summary>
		private void MyThemeSubOptions_OnSelected(Layout Lay, bool Full)
		{
			MyAlbumEditor.Refresh(Lay, Full, true);
			ShowAlbumMenu(MenuTypes.AlbumEditor);
		}

		/// <summary>
		/// The same sub option screen lists full or blank layouts depending on the flag passed
		/// here.
		/// </summary>
		private void MyThemeOptions_OnMoreFull(object Sender)
		{
			MyThemeSubOptions.Refresh(MyThemeOptions.Album, true);
			ShowAlbumMenu(MenuTypes.ThemeSubOptions);
		}

		private void MyThemeOptions_OnMoreBlank(object Sender)
		{
			MyThemeSubOptions.Refresh(MyThemeOptions.Album, false);
			ShowAlbumMenu(MenuTypes.ThemeSubOptions);
		}

		private void MyThemeOptions_OnSelected(Layout Lay, bool Full)
		{
			MyAlbumEditor.Refresh(Lay, Full, true);
			ShowAlbumMenu(MenuTypes.AlbumEditor);
		}

		private void MyAlbumPreview_MouseDown(object sender, MouseEventArgs e)
		{
			StartTimeout();
		}

		/// <summary>
		/// Album preview leads to copies when allowed, otherwise to user details. Without either,
		/// it calls the postal code handler, so the promotion and PDF steps still run.
		/// </summary>
		private void MyAlbumPreview_OnComplete(object Sender)
		{
			if (PrinterSettings.AllowCopies)
			{
				ShowAlbumMenu(MenuTypes.PrintCopies);
			}
			else if (PrinterSettings.RequestUserDetails)
			{
				ShowAlbumMenu(MenuTypes.UserName);
			}
			else
			{
				MyUserAddressPostalCode_OnComplete(this);
			}
		}

		private void MyAlbumEditor_MouseDown(object sender, MouseEventArgs e)
		{
			StartTimeout();
		}

		private void MyEditAlbumText_OnComplete(object Sender)
		{
			CurrentEditText.Text = MyEditAlbumText.Value;
			MyToolbar_OnBack(this);
		}

		private void MyAlbumEditor_OnLayoutTextEdit(LayoutText Txt)
		{
			CurrentEditText = Txt;
			MyEditAlbumText.Value = Txt.Text;
			ShowAlbumMenu(MenuTypes.EditAlbumText);
		}

		/// <summary>
		/// Preview uses the editor's current layout and full flag at the moment the editor
		/// completes.
		/// </summary>
		private void MyAlbumEditor_OnComplete(object Sender)
		{
			MyAlbumPreview.Refresh(MyAlbumEditor.CurrentLayout, MyAlbumEditor.Full);
			ShowAlbumMenu(MenuTypes.AlbumPreview);
		}

		private void MyAlbumEditor_OnSave(object Sender)
		{
			ShowAlbumMenu(MenuTypes.AlbumSaveName);
		}

		/// <summary>
		/// Covers are regrouped for the album currently in the theme options, which may be a loaded
		/// album rather than the chosen type.
		/// </summary>
		private void MyAlbumEditor_OnChangeAlbumCover(object Sender)
		{
			MyChangeAlbumCover.LoadCoverGroups(MyThemeOptions.Album);
			ShowAlbumMenu(MenuTypes.ChangeAlbumCover);
		}

		private void MyAlbumEditor_OnLayoutPhotoEdit(LayoutPhoto Photo)
		{
			MyImageEditor.Refresh(Photo);
			ShowAlbumMenu(MenuTypes.EditImage);
		}

		/// <summary>
		/// The extra entry after the last album type opens saved albums. Any other index loads that
		/// album's cover groups; with no covers, the cover screen is skipped and the selection
		/// handler runs with null.
		/// </summary>
		private void MyAlbumTypes_OnSelected(int Value)
		{
			MySelectedAlbum = Value;
			if (MySelectedAlbum==AlbumSettings.AlbumCount)
			{
				MyAlbumLoading.Refresh();
				ShowAlbumMenu(MenuTypes.AlbumLoading);
			}
			else
			{
				// Load Covers
				MyAlbumCovers.LoadCoverGroups(AlbumSettings.GetAlbum(MySelectedAlbum));
				// Skip this if no choice 
				if (MyAlbumCovers.CoverCount==0)
				{
					MyAlbumCovers_OnSelected(null);
				}
				else 
				{
					ShowAlbumMenu(MenuTypes.AlbumCovers);
				}
			}
		}

		/// <summary>
		/// Stores the cover for printing and saving, then lists the themes of the chosen album
		/// type.
		/// </summary>
		private void MyAlbumCovers_OnSelected(Cover Value)
		{
			MySelectedCover = Value;
			MyAlbumEditor.Cover = Value;
			MyThemeOptions.Refresh(AlbumSettings.GetAlbum(MySelectedAlbum));
			ShowAlbumMenu(MenuTypes.ThemeOptions);
		}

		/// <summary>
		/// A cover change from the editor returns with Back, since the cover screen was pushed from
		/// the album editor.
		/// </summary>
		private void MyChangeAlbumCover_OnSelected(Cover Value)
		{
			MySelectedCover = Value;
			MyAlbumEditor.Cover = Value;
			MyToolbar_OnBack(null);
		}

		/// <summary>
		/// Copies lead on to user details, or straight to the postal code handler's promotion and
		/// PDF steps when details are not requested.
		/// </summary>
		private void MyPrintCopies_OnComplete(object Sender)
		{
			if (PrinterSettings.RequestUserDetails)
			{
				ShowAlbumMenu(MenuTypes.UserName);
			}
			else
			{
				MyUserAddressPostalCode_OnComplete(this);
			}
		}

		private void Timeout_MouseDown(object sender, MouseEventArgs e)
		{
			StartTimeout();
		}

		/// <summary>
		/// Print completion may arrive on another thread. Albums go on to the optional PDF save,
		/// and photo orders end the session.
		/// </summary>
		private void MyPrintMedia_OnComplete(object Sender)
		{
			if (IsAlbum)
			{
				if (this.InvokeRequired)
				{
					Invoke(new ThreadSafe.VEmpty(StartSavePDF));
				}
				else
				{
					StartSavePDF();
				}
			}
			else
			{
				if (this.InvokeRequired)
				{
					Invoke(new ThreadSafe.VEmpty(Exit));
				}
				else
				{
					Exit();
				}
			}
		}

    /// <summary>
    /// The PDF step is shown only if it was chosen and the file at PrintMedia.LastAlbum exists;
    /// otherwise the session ends.
    /// </summary>
    private void StartSavePDF()
    {
      if ((HasSavePDF)&&File.Exists(PrintMedia.LastAlbum))
      {
        MyAlbumSavePDF.Refresh(MyAlbumSavePDFName.Value, PrintMedia.LastAlbum);
        ShowAlbumMenu(MenuTypes.SaveAlbumPDF);
      }
      else
      {
        Exit();
      }
    }

		private void MyPrintAlbumAgreement_OnComplete(object Sender)
		{
			if (this.InvokeRequired)
			{
				Invoke(new ThreadSafe.VEmpty(TSPrintAlbum));
			}
			else
			{
				TSPrintAlbum();
			}
		}

		/// <summary>
		/// The print screen is shown before Start so the toolbar and the timeout are off, and every
		/// collected detail, flag and cover is passed in one call.
		/// </summary>
		private void TSPrintAlbum()
		{
			ShowAlbumMenu(MenuTypes.PrintMedia);
      MyPrintMedia.Start(MyThemeOptions.Album, MyAlbumEditor.CurrentLayout, MySelectedCover, MyUserName.Value, MyUserPhone.Value, MyUserEMail.Value, MyUserAddressFirstLine.Value, MyUserAddressTown.Value, MyUserAddressPostalCode.Value, HasPromotion, HasSavePDF, MyAlbumEditor.Full);
		}

		private void MyUserPhone_OnComplete(object Sender)
		{
			ShowAlbumMenu(MenuTypes.UserEMail);
		}

		private void MyUserName_OnComplete(object Sender)
		{
			ShowAlbumMenu(MenuTypes.UserPhone);
		}

		private void AppSettings_OnTouchKeyboardChanged(object Sender)
		{
			OnResize(null);
		}

		/// <summary>
		/// Attaches or detaches the operator menu to match the lock setting whenever it changes.
		/// </summary>
		private void AppSettings_OnMenuLockChanged(object Sender)
		{
			if (AppSettings.MenuLock)
			{
				ContextMenu = null;
			}
			else
			{
				ContextMenu = SpareMenu;
			}
		}

    /// <summary>
    /// Goes back one screen. The current entry is popped, then the previous one is read and popped
    /// too, because showing it pushes it again. For [Title, AlbumPhotoChoice, ViewImages,
    /// EditImage] the result is ViewImages shown with [Title, AlbumPhotoChoice, ViewImages].
    /// Reaching an empty history, as from [Title, InsertMedia], ends the session.
    /// </summary>
    private void MyToolbar_OnBack(object Sender)
		{
			if (IsAlbum)
			{
				// Image editor changes are saved before leaving, in both flows.
				if (MyCurrentMenu==MyImageEditor)
				{
					MyImageEditor.Save();
				}
				if (MyHistory.Count>0) MyHistory.RemoveAt(MyHistory.Count-1);
				if (MyHistory.Count==0) 
				{
					Exit();
				}
				else
				{
					MenuTypes Prev = (MenuTypes)MyHistory[MyHistory.Count-1];
					MyHistory.RemoveAt(MyHistory.Count-1);
					if (MyHistory.Count==0)
					{
						Exit();
					}
					else
					{
						ShowAlbumMenu(Prev);
					}
				}
			}
			else
			{
				// Leaving any photo screen clears the entered PIN and stops the Bluetooth
				// countdown, and leaving the burn screen stops the burner.
				MyDirectPrintLogin.Pin = "";
				MyBluetoothImage.StopTimeout();
				if (MyCurrentMenu==MyPhotoImageEditor)
				{
					MyPhotoImageEditor.Save();
				}
				if (MyCurrentMenu==MyBurner)
				{
					MyBurner.Stop();
				}
				if (MyHistory.Count>0) MyHistory.RemoveAt(MyHistory.Count-1);
				if (MyHistory.Count==0) 
				{
					Exit();
				}
				else
				{
					MenuTypes Prev = (MenuTypes)MyHistory[MyHistory.Count-1];
					MyHistory.RemoveAt(MyHistory.Count-1);
					if (MyHistory.Count==0)
					{
						Exit();
					}
					else
					{
						// Sub option screens are skipped on the way back, so Back from user
						// details or the agreement returns to the screen before the first sub
						// option.
						while (Prev==MenuTypes.PrintSubOptions)
						{
							Prev = (MenuTypes)MyHistory[MyHistory.Count-1];
							MyHistory.RemoveAt(MyHistory.Count-1);
						}
						ShowPhotoMenu(Prev);
					}
				}
			}
		}

		private void MyImageEditor_OnComplete(object Sender)
		{
			MyToolbar_OnBack(null);
		}

		/// <summary>
		/// The photo list is shared. The chosen index opens in the album image editor or the photo
		/// editor, depending on IsAlbum.
		/// </summary>
		private void MyViewImages_OnView(int Value)
		{
			if (IsAlbum)
			{
				MyImageEditor.Refresh(Value);
				ShowAlbumMenu(MenuTypes.EditImage);
			}
			else
			{
				MyPhotoImageEditor.Refresh(Value);
				ShowPhotoMenu(MenuTypes.EditImage);
			}
		}

		private void MyLoadMedia_OnComplete(object Sender)
		{
			if (this.InvokeRequired)
			{
				Invoke(new ThreadSafe.VEmpty(TSLoadedAlbum));
			}
			else
			{
				TSLoadedAlbum();
			}
		}

    #region Album Loading/Saving Code

    /// <summary>
    /// Builds the default album name from the stored AlbumCounter, e.g. a stored 5 gives "Album5".
    /// When the converted value is 0, 1 is stored and "Album1" is returned. The counter is not
    /// advanced here, so repeated calls return the same name.
    /// </summary>
    private string GetNextAlbumName()
    {
      string CurCount = Reg.Read("AlbumCounter");
      int Count = Tools.ToInt(CurCount);
      if (Count==0)
      {
        Count = 1;
        Reg.Write("AlbumCounter", "1");
      }
      return "Album"+Count;
    }

		#endregion

		/// <summary>
		/// Ends the session: clears the prompt, the history, the entered texts and flags, stops
		/// media loading and the burner, and clears album layouts. It then shows the attract
		/// screen, which makes [Title] the whole history and stops the timeout, and finally ejects
		/// the media.
		/// </summary>
		private void Exit()
		{
			System.Console.WriteLine("Exit");
			HasPromotion = false;
			HideGhost();
			MyHistory.Clear();
      MyUserEMail.Value = "";
      MyAlbumSaveName.Value = GetNextAlbumName();
      MyAlbumSavePDFName.Value = GetNextAlbumName();
      MyUserAddressFirstLine.Value = "";
      MyUserAddressTown.Value = "";
      MyUserAddressPostalCode.Value = "";
      MyPromotionCode.Value = "";
      MyEditAlbumText.Value = "";
			LoadMedia2.Stop(true);
			AlbumSettings.ClearLayouts(true);
			if (MyBluetoothImage!=null) MyBluetoothImage.StopTimeout();
			if (MyHistory!=null) MyHistory.Clear();
			if (MyDirectPrintLogin!=null) MyDirectPrintLogin.Pin = "";
			if (MyUserName!=null) MyUserName.Value = "";
			if (MyUserPhone!=null) MyUserPhone.Value = "";
			if (MyAddText!=null) MyAddText.Value = "";
			LoadMedia2.Stop(true);
			if (MyBurner!=null) MyBurner.Stop();
			PrintSubOptions = new string[0];
			// Pending messages are processed before the attract screen is shown.
			Application.DoEvents();
			ShowAlbumMenu(MenuTypes.Title);
			if (MyDriveMonitor!=null) MyDriveMonitor.Eject();
		}

		/// <summary>
		/// A removed drive stops loading only if it is the drive being loaded; with a fixed photos
		/// folder, drive events are ignored.
		/// </summary>
		private void MyDriveMonitor_OnRemoveMedia(string Letter)
		{
			if (PrinterSettings.UsePhotosFolder) return;
			if (Letter == LoadMedia2.Letter)
			{
				LoadMedia2.Stop(false);
			}
		}

    /// <summary>
    /// A drive insertion starts loading only when the loader is stopped and the form is idle on the
    /// attract or insert screen; mid-session insertions are ignored.
    /// </summary>
    private void MyDriveMonitor_OnInsertMedia(string Letter)
    {
			if ((PrinterSettings.UsePhotosFolder)||(!LoadMedia2.Stopped)) return;
			if ((MyCurrentMenu==MyAttract)||(MyCurrentMenu==MyInsertMedia))
      {
        LoadMedia2.Letter = Letter;
        if (this.InvokeRequired)
        {
          Invoke(new ThreadSafe.VEmpty(TSLoadMedia));
        }
        else
        {
          TSLoadMedia();
        }
      }
    }

		/// <summary>
		/// Media loading runs LoadMedia2.Start on a new thread after the editor templates are
		/// updated. Its progress and count come back through Images.OnUpdate and
		/// LoadMedia2.OnCounted.
		/// </summary>
		private void TSLoadMedia()
		{
			MyImageEditor.UpdateTemplates();
			ThreadStart Start = new ThreadStart(LoadMedia2.Start);
			Thread LoadMedia = new Thread(Start);
			LoadMedia.Start();
		}

		/// <summary>
		/// Both the timer and the drive monitor are disposed and nulled before the base form is
		/// disposed.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (Timeout!=null){Timeout.Dispose(); Timeout = null;}
			if (MyDriveMonitor!=null)
			{
				MyDriveMonitor.Dispose();
				MyDriveMonitor = null;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// With ConfirmExit set, a confirmation ghost is shown unless the insert media screen is
		/// current. Its vertical offset is minus half of 12% of the client height plus the margin;
		/// a 1000-pixel client height and a margin of 10 give -(120 + 10) / 2 = -65.
		/// </summary>
		private void MyToolbar_OnExit(object Sender)
		{
			if ((AppSettings.ConfirmExit)&&(!(MyCurrentMenu is InsertMedia)))
			{
				FullForm Form = (FullForm)FindForm();
				Form.ShowGhost(MyConfirmExit, -(int)(((Form.ClientSize.Height * 0.12) +Style.DefaultMargin)/2));
			}
			else
			{
				Exit();
			}
		}

		/// <summary>
		/// Starting from the attract screen either loads the configured photos folder at once,
		/// passing its path as the loader's letter, or asks for media to be inserted.
		/// </summary>
		private void MyAttract_OnStart(object Sender)
		{
			if (PrinterSettings.UsePhotosFolder)
			{
				LoadMedia2.Letter = PrinterSettings.PhotosFolder;
				if (this.InvokeRequired)
				{
					Invoke(new ThreadSafe.VEmpty(TSLoadMedia));
				}
				else
				{
					TSLoadMedia();
				}
			}
			else
			{
				ShowAlbumMenu(MenuTypes.InsertMedia);
			}
		}

		/// <summary>
		/// Album-flow screen switch, also used for the shared attract, insert, detail and agreement
		/// screens. As in ShowPhotoMenu, a MenuTypes value with no case here leaves the current
		/// screen in place while the history still records the value.
		/// </summary>
		private void ShowAlbumMenu(MenuTypes NewMenu)
		{
      System.Console.WriteLine("Show Album Menu "+NewMenu);
      Tools.Track(NewMenu.ToString());
      if (NewMenu!=MenuTypes.LoadMedia) MyHistory.Add(NewMenu);
			RenderContainer OldMenu = MyCurrentMenu;
			bool ShowKeyboard = false;
			bool ShowNumericKeyboard = false;
			switch(NewMenu)
			{
				case MenuTypes.Title:
					MyCurrentMenu = MyAttract;
					break;
				case MenuTypes.InsertMedia:
					MyCurrentMenu = MyInsertMedia;
					break;
				case MenuTypes.EditImage:
					MyCurrentMenu = MyImageEditor;
					break;
				case MenuTypes.PrintCopies:
					MyCurrentMenu = MyPrintCopies;
					break;
				case MenuTypes.UserName:
					MyCurrentMenu = MyUserName;
					ShowKeyboard = AppSettings.TouchKeyboard;
					break;
				case MenuTypes.UserPhone:
					MyCurrentMenu = MyUserPhone;
					ShowNumericKeyboard = AppSettings.TouchKeyboard;
					break;
				case MenuTypes.UserEMail:
					MyCurrentMenu = MyUserEMail;
					ShowKeyboard = AppSettings.TouchKeyboard;
					break;
        case MenuTypes.AlbumSaveName:
          MyCurrentMenu = MyAlbumSaveName;
          ShowKeyboard = AppSettings.TouchKeyboard;
          break;
        case MenuTypes.SaveAlbumPDFName:
          MyCurrentMenu = MyAlbumSavePDFName;
          ShowKeyboard = AppSettings.TouchKeyboard;
          break;
				case MenuTypes.AlbumSaving:
					MyCurrentMenu = MyAlbumSaving;
					break;
				case MenuTypes.AlbumLoading:
					MyCurrentMenu = MyAlbumLoading;
					break;
        case MenuTypes.SaveAlbumPDFChoice:
          MyCurrentMenu = MyAlbumSavePDFChoice;
          break;
        case MenuTypes.SaveAlbumPDFCheck:
          MyCurrentMenu = MyAlbumSavePDFCheck;
          break;
        case MenuTypes.SaveAlbumPDF:
          MyCurrentMenu = MyAlbumSavePDF;
          break;
				case MenuTypes.UserAddressFirstLine:
					MyCurrentMenu = MyUserAddressFirstLine;
					ShowKeyboard = AppSettings.TouchKeyboard;
					break;
				case MenuTypes.UserAddressTown:
					MyCurrentMenu = MyUserAddressTown;
					ShowKeyboard = AppSettings.TouchKeyboard;
					break;
				case MenuTypes.UserAddressPostalCode:
					MyCurrentMenu = MyUserAddressPostalCode;
					ShowKeyboard = AppSettings.TouchKeyboard;
					break;
				case MenuTypes.PromotionCode:
					MyCurrentMenu = MyPromotionCode;
					ShowKeyboard = AppSettings.TouchKeyboard;
					break;
				case MenuTypes.EditAlbumText:
					MyCurrentMenu = MyEditAlbumText;
					ShowKeyboard = AppSettings.TouchKeyboard;
					break;
				case MenuTypes.Agreement:
					MyCurrentMenu = MyPrintAlbumAgreement;
					break;
				case MenuTypes.PrintMedia:
					MyCurrentMenu = MyPrintMedia;
					break;
				case MenuTypes.AlbumTypes:
					MyCurrentMenu = MyAlbumTypes;
					break;
				case MenuTypes.AlbumCovers:
					MyCurrentMenu = MyAlbumCovers;
					break;
				case MenuTypes.ChangeAlbumCover:
					MyCurrentMenu = MyChangeAlbumCover;
					break;
				case MenuTypes.AlbumPhotoChoice:
					MyCurrentMenu = MyChoice;
					break;
				case MenuTypes.ThemeOptions:
					MyCurrentMenu = MyThemeOptions;
					break;
				case MenuTypes.ThemeSubOptions:
					MyCurrentMenu = MyThemeSubOptions;
					break;
				case MenuTypes.AlbumEditor:
					MyCurrentMenu = MyAlbumEditor;
					break;
				case MenuTypes.AlbumPreview:
					MyCurrentMenu = MyAlbumPreview;
					break;
				case MenuTypes.PageBackgroundChoice:
					MyCurrentMenu = MyPageBackgroundChoice;
					break;
				case MenuTypes.PageBackgroundApply:
					MyCurrentMenu = MyPageBackgroundApply;
					break;
				case MenuTypes.PageBackgroundColor:
					MyCurrentMenu = MyPageBackgroundColor;
					break;
				case MenuTypes.PageBackgroundImage:
					MyCurrentMenu = MyPageBackgroundImage;
					break;
				case MenuTypes.EditLayoutTextColor:
					MyCurrentMenu = MyLayoutTextColor;
					break;
				case MenuTypes.EditLayoutTextBackColor:
					MyCurrentMenu = MyLayoutTextBackColor;
					break;
				case MenuTypes.EditLayoutFontSize:
					MyCurrentMenu = MyLayoutFontSize;
					break;
				case MenuTypes.EditLayoutFont:
					MyCurrentMenu = MyLayoutFont;
					break;
				case MenuTypes.FrameChoice:
					MyCurrentMenu = MyFrameChoice;
					break;
				case MenuTypes.AlbumFrameChoice:
					MyCurrentMenu = MyAlbumFrameChoice;
					break;
				case MenuTypes.BorderChoice:
					MyCurrentMenu = MyBorderChoice;
					break;
				case MenuTypes.BorderApply:
					MyCurrentMenu = MyBorderApply;
					break;
				case MenuTypes.AddText:
					MyCurrentMenu = MyAddText;
					ShowKeyboard = AppSettings.TouchKeyboard;
					break;
			}
			if (OldMenu!=null)
			{
				OldMenu.Visible = false;
			}
			MyToolbar.Visible = ((NewMenu!=MenuTypes.Title) && (NewMenu!=MenuTypes.PrintMedia));
			MyCurrentMenu.Visible = true;
			MyCurrentMenu.Focus();
			MyKeyboard.Visible = ShowKeyboard;
			MyNumericKeyboard.Visible = ShowNumericKeyboard;
			// Unlike the photo switch, every album screen except the attract and printing screens
			// runs the inactivity timeout.
			if ((MyCurrentMenu != MyAttract)&&(MyCurrentMenu != MyPrintMedia))
			{
				StartTimeout();
			}
			else
			{
				StopTimeout();
			}
		}

		private void Style_OnStyleChanged(object Sender)
		{
			Invalidate(true);
		}

		/// <summary>
		/// Called once the operator PIN is accepted: the cursor is shown for the modal control
		/// panel, then restored.
		/// </summary>
		public override void OnCorrectPin()
		{
			ShowCursor(true);
			MyControlPanel.ShowDialog();
			UpdateCursor();
			base.OnCorrectPin ();
		}

		/// <summary>
		/// The timeout is stopped so a modal dialog opened from the menu cannot trigger Exit, and
		/// it is restarted afterwards unless the attract or printing screen is current.
		/// </summary>
		public override void OnMenuPress(object Sender, EventArgs e)
		{
			StopTimeout();
			base.OnMenuPress (Sender, e);
			switch(((MenuItem)Sender).Text)
			{
				// Quit only stops media loading and returns without restarting the timer.
				case "Quit":
          LoadMedia2.Stop(true);
					return;
				case "Auto Update":
					AutoUpdate.Checked = !AutoUpdate.Checked;
					AppSettings.AutoUpdate = AutoUpdate.Checked;
					break;
				case "FTP Status":
					FTPStatusForm FTPStatus = new FTPStatusForm();
					FTPStatus.ShowDialog();
					FTPStatus.Dispose();
					break;
				// Printer settings are saved after the dialog closes, and the cursor shown for the
				// dialog is then restored.
				case "Printer Settings":
					ShowCursor(true);
					PrinterSettingsForm Settings = new PrinterSettingsForm();
					Settings.ShowDialog(this);
					Settings.Dispose();
					PrinterSettings.Save();
					UpdateCursor();
					
					break;
			}
			if ((MyCurrentMenu != MyAttract)&&(MyCurrentMenu != MyPrintMedia))
			{
				StartTimeout();
			}
		}


		/// <summary>
		/// The attract screen gets its own background variant.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			Style.PaintBackground(e.Graphics, ClientSize.Width, ClientSize.Height, false, MyCurrentMenu==MyAttract);
		}

		/// <summary>
		/// Lays out every screen. The toolbar band is 12% of the form height, e.g. 1080 gives 129.
		/// Content screens take the client area inset by the margin above that band.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{

			MyAttract.Size = ClientSize;
			int ButtonHeight = (int)(Height * 0.12);
			int S = Style.DefaultMargin;
			MyInsertMedia.Bounds = new Rectangle(S, S, ClientSize.Width-S-S, ClientSize.Height-ButtonHeight-S-S-S);
			MyImageEditor.Bounds = MyInsertMedia.Bounds;
			MyPrintAlbumAgreement.Bounds = MyInsertMedia.Bounds;
			MyPrintPhotoAgreement.Bounds = MyInsertMedia.Bounds;
			MyPrintCopies.Bounds = MyInsertMedia.Bounds;
			MyAlbumTypes.Bounds = MyInsertMedia.Bounds;
			MyAlbumCovers.Bounds = MyInsertMedia.Bounds;
			MyChangeAlbumCover.Bounds = MyInsertMedia.Bounds;
			MyChoice.Bounds = MyInsertMedia.Bounds;
			MyThemeOptions.Bounds = MyInsertMedia.Bounds;
			MyThemeSubOptions.Bounds = MyInsertMedia.Bounds;
			MyAlbumEditor.Bounds = MyInsertMedia.Bounds;
			MyAlbumPreview.Bounds = MyInsertMedia.Bounds;
			MyPageBackgroundChoice.Bounds = MyInsertMedia.Bounds;
			MyPageBackgroundApply.Bounds = MyInsertMedia.Bounds;
			MyPageBackgroundColor.Bounds = MyInsertMedia.Bounds;
			MyPageBackgroundImage.Bounds = MyInsertMedia.Bounds;
			MyFrameChoice.Bounds = MyInsertMedia.Bounds;
			MyAlbumFrameChoice.Bounds = MyInsertMedia.Bounds;
			MyLayoutTextColor.Bounds = MyInsertMedia.Bounds;
			MyLayoutTextBackColor.Bounds = MyInsertMedia.Bounds;
			MyLayoutFontSize.Bounds = MyInsertMedia.Bounds;
			MyLayoutFont.Bounds = MyInsertMedia.Bounds;
			MyAlbumSaving.Bounds = MyInsertMedia.Bounds;
			MyAlbumLoading.Bounds = MyInsertMedia.Bounds;
      MyAlbumSavePDFChoice.Bounds = MyInsertMedia.Bounds;
      MyAlbumSavePDFCheck.Bounds = MyInsertMedia.Bounds;
      MyAlbumSavePDF.Bounds = MyInsertMedia.Bounds;

			MyPrintMedia.Size = ClientSize;
			int KeyboardHeight;
			if (AppSettings.TouchKeyboard)
			{
				// The keyboard takes 45% of the height above the toolbar: (1080 - 129) * 0.45
				// gives 427. The text screens shrink by that height plus one more margin so the
				// keyboard sits between them and the toolbar.
				KeyboardHeight = (int)((Height-ButtonHeight)*0.45);
				MyUserName.Bounds = new Rectangle(S, S, ClientSize.Width-S-S, ClientSize.Height-ButtonHeight-S-S-S-S-KeyboardHeight);
				MyKeyboard.Bounds = new Rectangle(S, Height-ButtonHeight-KeyboardHeight-S-S, ClientSize.Width-S-S, KeyboardHeight);
				MyNumericKeyboard.Bounds = MyKeyboard.Bounds;
			}
			else
			{
				MyUserName.Bounds = MyInsertMedia.Bounds;
			}

			MyAddText.Bounds = MyUserName.Bounds;
			MyUserPhone.Bounds = MyUserName.Bounds;
			MyUserEMail.Bounds = MyUserName.Bounds;
      MyAlbumSaveName.Bounds = MyUserName.Bounds;
      MyAlbumSavePDFName.Bounds = MyUserName.Bounds;
			MyUserAddressFirstLine.Bounds = MyUserName.Bounds;
			MyUserAddressTown.Bounds = MyUserName.Bounds;
			MyUserAddressPostalCode.Bounds = MyUserName.Bounds;
			MyPromotionCode.Bounds = MyUserName.Bounds;
			MyEditAlbumText.Bounds = MyUserName.Bounds;
			MyBluetoothImage.Bounds = MyInsertMedia.Bounds;
			
			MyViewImages.Bounds = MyInsertMedia.Bounds;
			MyPhotoImageEditor.Bounds = MyInsertMedia.Bounds;
			MyChooseImages.Bounds = MyInsertMedia.Bounds;
			MyPreviewImages.Bounds = MyInsertMedia.Bounds;
			MyChooseBurn.Bounds = MyInsertMedia.Bounds;
			MyPrintSubOptions.Bounds = MyInsertMedia.Bounds;
			MyCDBurnAgreement.Bounds = MyInsertMedia.Bounds;
			MyBurner.Bounds = MyInsertMedia.Bounds;
			MyFrameChoice.Bounds = MyInsertMedia.Bounds;
			MyAlbumFrameChoice.Bounds = MyInsertMedia.Bounds;
			MyDirectPrintLogin.Bounds = MyInsertMedia.Bounds;
			MyBorderChoice.Bounds = MyInsertMedia.Bounds;
			MyBorderApply.Bounds = MyInsertMedia.Bounds;
			
			MyPrintMedia.Size = ClientSize;
			// The toolbar fills the bottom band, one margin in from the sides and from the bottom.
			MyToolbar.Bounds = new Rectangle(S, ClientSize.Height-S-ButtonHeight, ClientSize.Width-S-S, ButtonHeight);

			base.OnResize (e);
		}

		/// <summary>
		/// Disposing the timer stops any further ticks; nulling it marks that no countdown is
		/// running.
		/// </summary>
		public void StopTimeout()
		{
			if (Timeout!=null)
			{
				Timeout.Dispose();
				Timeout = null;
			}
		}

		/// <summary>
		/// Restarts the countdown from zero; a Timeout setting of 0 or less leaves no timer. The
		/// first tick comes after that many seconds, e.g. 60 gives 60000 ms, then every 10 seconds
		/// until the timer is disposed.
		/// </summary>
		public void StartTimeout()
		{
			if (Timeout!=null)
			{
				Timeout.Dispose();
				Timeout = null;
			}
			if (AppSettings.Timeout>0)
			{
				Timeout = new System.Threading.Timer(new TimerCallback(OnTick), null, 1000*AppSettings.Timeout, 10000);
			}
		}

		/// <summary>
		/// Timer ticks arrive on a thread-pool thread and are marshalled to the UI thread.
		/// </summary>
		private void OnTick(object State)
		{
			if (InvokeRequired)
			{
				Invoke(new ThreadSafe.VEmpty(TSRestart));
			}
			else
			{
				TSRestart();
			}
		}

		/// <summary>
		/// Exit shows the attract screen, and that Show call disposes this timer, so the 10-second
		/// repeat only fires again if a tick comes before that.
		/// </summary>
		private void TSRestart()
		{
      Exit();
		}
	}
}
