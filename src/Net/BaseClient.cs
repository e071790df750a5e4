/*
 * Base of every API client: a request URL and one Auth per instance, which subclass constructors
 * configure.
 */
using Net.Manage;

namespace Net
{
	public class BaseClient
	{
		protected string url;
		public Auth auth = new Auth ();
	}
}
