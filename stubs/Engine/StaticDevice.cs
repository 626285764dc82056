// Stand-in for the engine wrapper's device queries (BaseEngine.StaticDevice): the tuner state
// comes from the stand-in engine (MinoBex.DeviceFunctions.GetSignalState).
namespace BaseEngine
{
	public static class StaticDevice
	{
		public static SignalInfo GetTunerState(BaseTypes.DeviceID devID)
		{
			return MinoBex.DeviceFunctions.GetSignalState(devID, null);
		}

		public static SignalInfo GetTunerState(GraphID gr)
		{
			return MinoBex.DeviceFunctions.GetSignalState(BaseTypes.DeviceID.Empty(), CPC.Engines.Main.GetGraph(gr));
		}
	}
}
