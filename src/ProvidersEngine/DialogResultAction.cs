namespace ProvidersEngine
{
	/// <summary>What to do when a dialog is closed (result true for OK); actions can be chained.</summary>
	public class DialogResultAction
	{
		DialogResultAction m_Next;

		public DialogResultAction()
		{
		}
		public DialogResultAction(DialogResultAction next)
		{
			m_Next = next;
		}

		public virtual void Action(bool result)
		{
			if (m_Next != null) m_Next.Action(result);
		}
		public virtual void Action() { Action(true); }

		/// <summary>Runs next after this action.</summary>
		public void ApplyActionChain(DialogResultAction next) { m_Next = next; }
	}
}
