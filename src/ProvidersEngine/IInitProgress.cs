/*
 * Lets the engine's start report each finished loading step.
 */
using System;

namespace ProvidersEngine
{
	public interface IInitProgress
	{
		void InitProgress_AfterStep(bool additionDelay);
	}
}
