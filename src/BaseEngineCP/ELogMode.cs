/*
 * Log levels ordered 0 to 2, so mode >= Enabled covers Enabled and Verbose.
 */
namespace BaseEngineCP
{
public enum ELogMode
{
  Disabled = 0,
  Enabled = 1,
  Verbose = 2,
}
} //BaseEngineCP
