namespace CPC.Scanner
{
    /// <summary>How the network table (NIT) of a transponder is used while scanning.</summary>
    public enum ENitMode { NotUse = 0, AddToScanList = 1, UseOnlyNitInSpecialCase = 2, NitOnly = 3 }
}
