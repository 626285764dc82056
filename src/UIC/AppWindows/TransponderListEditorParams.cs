/*
 * Groups a transponder list with its device, list identifier and caption into one plain parameter
 * object that has public fields and no logic.
 */
using System.Collections.Generic;

using BaseTypes;
using Providers.Satellite;

namespace UIC.AppWindows
{
        public class TransponderListEditorParams
        {
                public List<TransponderInfo> TransponderList;
                public DeviceID DeviceID;
                public CTransponderListID TransponderListID;
                public string Caption;
        }
}
