using UIC.ChannelList.CpcOwner;
using UIC.UIElementModels.SearchPanel;

namespace UIC.ChannelList.Search
{
	/// <summary>
	/// Текущий стейт поиска
	/// </summary>
	public class SearchState
	{
		/// <summary>
		/// Тип ввода
		/// </summary>
		public enum ESearchMode
		{
			/// <summary>
			///Выключен
			/// </summary>
			Disabled,
			/// <summary>
			/// С телепульта каналы по цифрам
			/// </summary>
			RcChannelNumbers,
			/// <summary>
			/// цифры с телека
			/// </summary>
			RcCharsByNumbers,
			/// <summary>
			/// Виртуальная клавиатура
			/// </summary>
			NormalChars,
			/// <summary>
			/// Голос
			/// </summary>
			Voice
		}
		/// <summary>
		/// Disabled is never stored by OnModeChange, so the mode survives closing the UI for
		/// OnCloseUI to save.
		/// </summary>
		private ESearchMode _CurrentMode = ESearchMode.Disabled;
		public ESearchMode CurrentMode
		{
			get { return _CurrentMode; }
		}

		private string _LastCurrentText = "";
		/// <summary>
		/// После дективации
		/// </summary>
		private string _PrevSearchText = "";
		private ESearchMode _PrevSearchMode = ESearchMode.Disabled;

		/// <summary>
		/// Text is recorded even when the mode is Disabled.
		/// </summary>
		public void OnModeChange(ESearchMode mode, string text)
		{
			if (mode != ESearchMode.Disabled)
			{
				_CurrentMode = mode;
			}
			_LastCurrentText = text;
		}
		public void OnCloseUI()
		{
			_PrevSearchMode = _CurrentMode;
			_PrevSearchText = _LastCurrentText;
		}
		/// <summary>
		/// остановить поиск
		/// </summary>
		public void OnStopSearch()
		{
			_CurrentMode = ESearchMode.Disabled;
			_LastCurrentText = "";
			_PrevSearchText = "";
			_PrevSearchMode = ESearchMode.Disabled;
		}
		/// <summary>
		/// Вернуть предыдущий поиск
		/// </summary>
		public bool OnStartUISearch(out string searchText, out ESearchMode mode)
		{
			// A previous search is reported only when saved text is non-empty; current state is
			// reset either way.
			bool b = _PrevSearchText != "";
			searchText = _PrevSearchText;
			mode = _PrevSearchMode;
			_CurrentMode = ESearchMode.Disabled;
			_LastCurrentText = "";
			return b;
		}



	}
}
