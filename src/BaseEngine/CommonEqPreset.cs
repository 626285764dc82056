/*
 * Pairs an equalizer preset's display name with its numeric ID.
 */
namespace BaseEngine
{
    public class CommonEqPreset
    {
        public string Name;
        public short ID;

        public CommonEqPreset(string n, short id)
        {
            Name = n;
            ID = id;
        }
    }

}
