// Stand-in for the photo library's lab upload status dialog.
using System.Windows.Forms;

namespace Teltevex.Photo.Library
{
	public class FTPStatusForm : Form
	{
	}
}
