/*
 * Generic factory that builds a T from EPG channel data, a header and an untyped parameter.
 */
using EPG.Data;

namespace ElmeVex.UiEpg.EpgRenderers
{
    public interface ICreateEPGDispChannelBase<T>
    {
        T ICreateEPGDispChannelBase_Create(EpgChannel chData, string header, object param);
    }
}
