// Stand-in for the kiosk framework's registry store (HKEY_CURRENT_USER\Software\Teltevex\PhotosLive).
using Microsoft.Win32;

namespace Teltevex.Client
{
	public class Reg
	{
		const string MyKey = @"Software\Teltevex\PhotosLive";

		/// <summary>
		/// Returns null when the value was never written.
		/// </summary>
		public static string Read(string Name)
		{
			using (RegistryKey Key = Registry.CurrentUser.CreateSubKey(MyKey))
			{
				object Value = Key.GetValue(Name);
				return (Value == null) ? null : Value.ToString();
			}
		}

		public static void Write(string Name, string Value)
		{
			using (RegistryKey Key = Registry.CurrentUser.CreateSubKey(MyKey))
			{
				Key.SetValue(Name, Value);
			}
		}
	}
}
