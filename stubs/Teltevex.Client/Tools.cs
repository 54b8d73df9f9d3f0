// Stand-in for the kiosk framework's small helpers.
using System.IO;
using Teltevex.Client.User;

namespace Teltevex.Client
{
	public class Tools
	{
		public static void Save(string Filename, string Text)
		{
			File.WriteAllText(Filename, Text);
		}

		/// <summary>
		/// Anything that is not a whole number, null included, gives 0.
		/// </summary>
		public static int ToInt(string Value)
		{
			int Result;
			return int.TryParse(Value, out Result) ? Result : 0;
		}

		public static string ToMoney(double Value)
		{
			return Value.ToString("0.00");
		}

		/// <summary>
		/// Counts one showing of a screen in the service reports.
		/// </summary>
		public static void Track(string Name)
		{
			Reports.Count("Screens", Name);
		}
	}
}
