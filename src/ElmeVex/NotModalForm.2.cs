/*
 * Holds one static flag, IsManualScale, shared by every reader and writer.
 */
using System;

namespace ElmeVex
{
    public static class NotModalForm
    {
        public static Boolean IsManualScale; 
    }
}
