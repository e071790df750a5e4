namespace Net.Config
{
	/// <summary>
	/// Auth for the config calls: the reply is handed back still encrypted, for the caller to
	/// decrypt with NetUtil.DecryptString.
	/// </summary>
	public class ConfigAuth : Auth
	{
		public override string AuthRequest() {
			return Post();
		}
	}
}
