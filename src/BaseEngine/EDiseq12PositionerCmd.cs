/*
 * Positioner command codes 0 to 11; None, zero, is the default of unset fields.
 */
namespace BaseEngine
{
public enum EDiseq12PositionerCmd
{
  None= 0,
  GotoPosition= 1,
  GotoAlias= 2,
  Store= 3,
  Stop= 4,
  StepEast= 5,
  StepWest= 6,
  SecondsEast= 7,
  SecondsWest= 8,
  SetEastLimit=9,
  SetWestLimit=10,
  ResetLimit=11,
}
} //BaseEngine
