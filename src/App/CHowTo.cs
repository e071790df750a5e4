/*
 * Plain holder for two public strings, midashi and tips.
 */
namespace App
{
	class CHowTo
	{
		public string midashi;
		public string tips;
	}
}
