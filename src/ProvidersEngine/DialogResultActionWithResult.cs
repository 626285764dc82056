namespace ProvidersEngine
{
	/// <summary>A dialog action that records how the dialog was closed.</summary>
	public class DialogResultActionWithResult : DialogResultAction
	{
		public bool Result;
		protected object Owner;

		public DialogResultActionWithResult()
		{
		}
		public DialogResultActionWithResult(object owner)
		{
			Owner = owner;
		}

		public override void Action(bool result)
		{
			Result = result;
			base.Action(result);
		}
	}
}
