namespace BaseEngine
{
    /// <summary>
    /// One engine module (plugin, remote control, media server ...) as listed by Module_GetList.
    /// </summary>
    public class ModuleInfo
    {
        public string ID;
        public string Name;
        public bool bEnabled;
        /// <summary> kind of the module as the engine reports it ("server", "streamer" ...) </summary>
        public string Kind;

        public bool IsMediaServer()
        {
            return Kind == "server";
        }

        public bool IsProgStreamer()
        {
            return Kind == "streamer";
        }
    }
}
