namespace ProvidersEngine
{
	/// <summary>The window a dialog belongs to; the UI derives its own.</summary>
	public class MyDialogOwner
	{
	}
}
