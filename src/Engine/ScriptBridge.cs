/*
 * Script registration calls with empty bodies; Register and Remove take objects by ref but never
 * change them.
 */
using Engine;

namespace Engine
{
	public static class ScriptBridge
	{
		
		public static void Create ()
		{
		}
		
		public static void Register (string Name, ref object obj)
		{
		}
		
		public static void Reset ()
		{
		}
		
		public static void Remove (ref object obj)
		{
		}

	}
}
