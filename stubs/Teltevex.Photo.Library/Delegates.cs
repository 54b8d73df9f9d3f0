// Stand-in for the photo library's event delegates.
namespace Teltevex.Photo.Library
{
	public delegate void DriveChange(string Letter);
	public delegate void VCover(Cover Value);
	public delegate void ThemeSelectedEventHandler(Layout Lay, bool Full);
	public delegate void LayoutPhotoEditHandler(LayoutPhoto Photo);
	public delegate void LayoutTextEditHandler(LayoutText Text);
}

namespace Teltevex.Photo.Library.Bluetooth
{
	public delegate void NewPhotoHandler(string Filename, string UserAddress);
}
