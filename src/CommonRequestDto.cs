/// <summary>
/// Base of every request body; its constructor presets OS type, build version and requestor id
/// before a subclass sets its own fields.
/// </summary>
public class CommonRequestDto
{
	public string masterDataHash;
	public string requestorId;
	public int osType;
	public string buildVersion;

	public CommonRequestDto ()
	{
		// osType = 1,Android;2,iOS
		this.osType = 1;
		this.buildVersion = "2.0.1";
		this.requestorId = NetUtil.GetAuthRequestorId ();
	}
}
