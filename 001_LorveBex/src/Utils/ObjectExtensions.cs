using System;

namespace LorveBex.Utils
{
	public static class ObjectExtensions
	{
		/// <summary>
		/// Runs the action on the object and returns the object, for use inside an initializer.
		/// </summary>
		public static T Apply<T>(this T obj, Action<T> action)
		{
			action(obj);
			return obj;
		}
	}
}
