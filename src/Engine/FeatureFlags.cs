/*
 * Fixed configuration values: every getter returns a constant and Create does nothing, so results
 * never change at run time. The four zero getters always return 0, and the four flag checks always
 * return false.
 */
using Engine;

namespace Engine
{
	public static class FeatureFlags
	{
		public static void Create ()
		{
		}
		
		public static int GetFPS ()
		{
			// Frame rate is fixed at 30.
			return 30;
		}
		
		public static int GetSetting13 ()
		{
			return 13;
		}
		
		public static int GetSetting100 ()
		{
			return 100;
		}
		
		public static int GetZeroA ()
		{
			return 0;
		}
		
		public static int GetZeroB ()
		{
			return 0;
		}
		
		public static int GetZeroC ()
		{
			return 0;
		}
		
		public static int GetZeroD ()
		{
			return 0;
		}
		
		public static bool IsFlagA ()
		{
            return false;
        }
		
		public static bool IsFlagB ()
		{
			return false;
		}
		
		public static bool IsFlagC ()
		{
			return false;
		}
		
		public static bool IsFlagD ()
		{
			return false;
		}

	}
}
