using EPG.Data;

namespace ElmeVex.UiEpg.EpgRenderers;
/// <summary>
/// Интерфейс для создания отображаемого канала из канала EPG
/// </summary>
public interface ICreateEPGDispChannelBase<T>
{
    /// <summary>
    /// param is untyped, so each implementation decides what it expects.
    /// </summary>
    T ICreateEPGDispChannelBase_Create(EpgChannel chData, string header, object param);
}
