using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Teltevex.Client.TouchGUI;

namespace Teltevex.PhotosLive.Tests
{
	/// <summary>
	/// Reaches the program's private parts and taps its screens as a finger would.
	/// </summary>
	static class Kit
	{
		const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

		public static object Field(object Owner, string Name)
		{
			Type T = (Owner as Type) ?? Owner.GetType();
			for (; T != null; T = T.BaseType)
			{
				FieldInfo F = T.GetField(Name, All);
				if (F != null) return F.GetValue(Owner is Type ? null : Owner);
			}
			throw new MissingFieldException(Name);
		}

		public static T Field<T>(object Owner, string Name)
		{
			return (T)Field(Owner, Name);
		}

		public static object Call(object Owner, string Name, params object[] Args)
		{
			Type T = (Owner as Type) ?? Owner.GetType();
			for (; T != null; T = T.BaseType)
			{
				foreach (MethodInfo M in T.GetMethods(All | BindingFlags.DeclaredOnly))
				{
					if (M.Name == Name && M.GetParameters().Length == Args.Length) return M.Invoke(Owner is Type ? null : Owner, Args);
				}
			}
			throw new MissingMethodException(Name);
		}

		/// <summary>
		/// Makes the form as Program does and shows it. The library's static events keep every
		/// form that subscribed, so a form is taken off them once it is disposed.
		/// </summary>
		public static PhotosLiveForm Open()
		{
			PhotosLiveForm Form = new PhotosLiveForm();
			Form.Disposed += delegate
			{
				foreach (Type T in typeof(Teltevex.Client.Key).Assembly.GetTypes().Concat(typeof(Teltevex.Photo.Library.Images).Assembly.GetTypes()))
				{
					foreach (FieldInfo F in T.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static))
					{
						Delegate Event = F.GetValue(null) as Delegate;
						if (Event == null) continue;
						foreach (Delegate Listener in Event.GetInvocationList()) if (Listener.Target == Form) Event = Delegate.Remove(Event, Listener);
						F.SetValue(null, Event);
					}
				}
			};
			Form.Show();
			Pump();
			return Form;
		}

		/// <summary>
		/// Presses and releases at a point of the control.
		/// </summary>
		public static void Tap(Control Screen, int X, int Y)
		{
			MouseEventArgs E = new MouseEventArgs(MouseButtons.Left, 1, X, Y, 0);
			Call(Screen, "OnMouseDown", E);
			Call(Screen, "OnMouseUp", E);
			Pump();
		}

		public static void Tap(RenderControl Button)
		{
			Tap(Button.Container, Button.Bounds.Left + Button.Width / 2, Button.Bounds.Top + Button.Height / 2);
		}

		/// <summary>
		/// Lets the form handle what is waiting, for at least the given time or until the
		/// condition holds; false when it never held.
		/// </summary>
		public static bool Pump(int Milliseconds = 50, Func<bool> Until = null)
		{
			Stopwatch Clock = Stopwatch.StartNew();
			do
			{
				Application.DoEvents();
				if (Until != null && Until()) return true;
				System.Threading.Thread.Sleep(10);
			}
			while (Clock.ElapsedMilliseconds < Milliseconds);
			return Until == null || Until();
		}
	}
}
