/*
 * A parameter-kind enum and an interface for handing keys directly to receivers.
 */
namespace ElmeVex.Actions
{
    public enum EParamType { None, Channel, FileNAme, Param, ChannelList}
    
    public interface IMyKeyDirectReceiver
    {
        void DirectReceiveKey(System.Windows.Forms.Keys key);
    }

}
