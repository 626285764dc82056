/*
 * Plain data holder grouping a transponder list with its device, list identifier and caption.
 */
using System.Collections.Generic;
using Providers.Satellite;
using BaseTypes;

namespace CPC.UI
{
  public class TransponderListEditorParams
  {
    public List<TransponderInfo>  TransponderList;
    public DeviceID DeviceID;
    public CTransponderListID TransponderListID;
    public string Caption;
  }
}
