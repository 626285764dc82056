/*
 * Three display placements; None, zero, is the default of unset fields.
 */
namespace BaseEngine
{
using BaseTypes;

public enum EMultiDisplayMode
{
  None,
  OnMain,
  OnBoth,
}
} //BaseEngine
