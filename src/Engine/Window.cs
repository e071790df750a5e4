/*
 * Window and web view controls with empty bodies. Every show check reports false and every text or
 * URL getter returns an empty string, so callers always see no window open and no content. The
 * move, size, create and exit calls have no effect.
 */
using Engine;

namespace Engine
{
	public static class Window
	{
		public static bool isShow (int index)
		{
			return (false);
		}
		
		public static void Create (int index)
		{
		}
		
		public static void Exit (int index)
		{
		}
		
		public static void Move (int index, int x, int y)
		{
		}
		
		public static void Size (int index, int w, int h)
		{
		}

		public static string GetText(int index)
		{
			return string.Empty;
		}

		public static void SetText(int index, string text)
		{
		}

	}
	
	public class WebView2
	{
		public bool isShow ()
		{
			return (false);
		}

		public void Show ()
		{
		}

		public void Create ()
		{
		}

		public  void Exit ()
		{
		}
	
		public void Move (int x, int y)
		{
		}
		
		public void Size (int w, int h)
		{
		}

		/// <summary>
		/// The header defaults to null, and both arguments are ignored.
		/// </summary>
		public void Url(string url, string header = null)
		{
		}

		public void SetVisible (bool b)
		{
		}

		public string GetUrl()
		{
			return string.Empty;
		}
	}
}
