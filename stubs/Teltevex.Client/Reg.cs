// Stand-in for the kiosk framework's registry store (HKEY_CURRENT_USER\Software\Teltevex\PhotosLive).
using Microsoft.Win32;

namespace Teltevex.Client
{
	public class Reg
	{
		/// <summary>
		/// One key for the program's life, so every read sees the last write at once.
		/// </summary>
		static RegistryKey MyKey = Registry.CurrentUser.CreateSubKey(@"Software\Teltevex\PhotosLive");

		/// <summary>
		/// Returns null when the value was never written.
		/// </summary>
		public static string Read(string Name)
		{
			lock (MyKey)
			{
				object Value = MyKey.GetValue(Name);
				return (Value == null) ? null : Value.ToString();
			}
		}

		public static void Write(string Name, string Value)
		{
			lock (MyKey)
			{
				MyKey.SetValue(Name, Value);
				MyKey.Flush();
			}
		}
	}
}
