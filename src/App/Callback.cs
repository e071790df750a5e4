namespace App
{
	/// <summary>
	/// A method called with no arguments when a dialog or request step ends.
	/// </summary>
	public delegate void Callback();
}
