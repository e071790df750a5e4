/*
 * Stores a chest's category, id and drop type as plain ints, and maps a chest variant to an icon
 * path.
 */
namespace App
{
	public class ChestItem
	{
		public enum ChestCategory
		{
			Primary = 1,
			Secondary = 2,
		}

		public enum ChestVariant
		{
			Normal = 1,
			Red = 2,
		}
		
		public int CategoryType;
		public int id;
		public int DropType;
		
		public static string GetIconPath(ChestItem.ChestVariant type)
		{
			string result = string.Empty;
			// Only Red is matched, so Normal and any undefined value get the default icon.
			if(type == ChestItem.ChestVariant.Red)
			{
				result = "adventure/ad_icon_chest_red";
			}
			else
			{
				result = "adventure/ad_icon_chest_nomal";
			}
		    return result;
		}
	}
}
