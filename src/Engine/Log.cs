/*
 * Logging entry points whose bodies are all empty, so every call, including AddError, is a no-op
 * and nothing is stored or written.
 */
using Engine;

namespace Engine
{
	//for debug tool
	public static class Log
	{
		public static void Create ()
		{
		}
		
		public static void ClearLog ()
		{
		}

		public static void LogInfo (string s)
		{
		}

		public static void Flush ()
		{
		}
		public static void LogWarning (string s)
		{
		}

		public static void ClearErrors ()
		{
		}

		public static void LogDebug (string s)
		{
		}


		public static void AddError (string s, string s2, string s3)
		{
		
		}
	}
}
