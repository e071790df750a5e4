/*
 * Text box calls that do nothing; SetText discards its index and text.
 */
using Engine;

namespace Engine
{
	/// <summary>
	/// テキストボックス
	/// </summary>




	public static class TextBox
	{
		public static void Create ()
		{
		}

		public static void Clear()
		{
		}

		public static void SetText(int index, string text)
		{
		
		}
	}
	
}
