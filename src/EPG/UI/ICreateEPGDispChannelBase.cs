namespace EPG.UI
{
    /// <summary>
    /// T is the render type the factory returns.
    /// </summary>
    public interface ICreateEPGDispChannelBase<T>
    {
   
        //для режима плагинов UI
        //create using plugins
        //указатели на новый экземпляр BaseRender 
        T ICreateEPGDispChannelBase_Create(EPG.Data.EpgChannel chData, string header, object param);
    }
}
