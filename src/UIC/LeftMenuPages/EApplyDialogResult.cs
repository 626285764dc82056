/*
 * Combinable result bits from applying a dialog. Error is -1, so all bits are set and HasFlag
 * tests on it succeed.
 */
using System;

namespace UIC.LeftMenuPages
{
  [Flags]
  public enum EApplyDialogResult
  {
    Error = -1,
    NoChanged = 0,
    Changed = 1,
    ChangedNeedRefreshChannel = 2,
    ChangedNeedRefreshRestartApp = 4,
  }
}
