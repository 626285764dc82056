/*
 * Holds one static flag, IsManualScale, shared process-wide.
 */
using System.Windows.Forms;

namespace ElmeVex;

public static class NotModalForm
{
    public static bool IsManualScale;
}
