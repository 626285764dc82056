namespace ElmeVex.UiEpg.EpgRenderers;
/// <summary>
/// Тип рендера 
/// </summary>
public enum ERender
{
	/// <summary>WARNING! Тpeбуется специфический пapaметp в конcтpукторе</summary>
	None = 0,
	/// <summary>Записи одного канала обычным списком с заголовками, кнопками навигации(Время+-Сутки</summary>
	EpgCaptionsList = 1,
	/// <summary>Сетка записей разных каналов- классическая</summary>
	Grid = 3,
    /// <summary>Главный режим при просмотре журнала(архива) каналов: запись плоским списком с быстрым переключением каналов под каждой записью</summary>
    EpgMagazineList = 4
}
