// Stand-in for the native engine wrapper's link back to the program: finds the program's graph
// object for an engine graph id through the program's engine list.
using BaseEngine;

namespace EngineWrapper
{
	public class ProgEngineWrapper
	{
		public static ProgEngineWrapper Owner = new ProgEngineWrapper();

		public Graph FindGraphByID(GraphID id)
		{
			IBaseEngine e = CPC.Engines.Main.Engines.GetEngineByIDOrCurrent(id);
			return e == null ? null : e.Engine_GetGraphOrCurrent(id);
		}
	}
}
