using System;
using System.Drawing;
using System.Windows.Forms;
using BaseTypes;
using MinoBex;

namespace ElmeVex
{
    /// <summary>
    /// Панель состояния фонового просмотра.
    /// </summary>
    public partial class BackGroundChannelStatePanel : DaldeRix.Skins.SkinUserControl
    {
        StatusBarManagerClass m_StatusBarManager;
        BackgroundPanelsManager m_Manager;
        /// <summary>
        /// Устройство к которому привязана данная панель.
        /// </summary>
        public MinoBex.CGraph m_Graph;
        // Ширина контейнера
        private int m_OldKeuPanelWidth;
        // Строка состояния при инициализации
        string m_DefaultCaption = "";
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="gr"></param>
        /// <param name="caption"></param>
        /// <param name="manager"></param>
        /// <param name="ChStatusList"></param>
        public BackGroundChannelStatePanel(MinoBex.CGraph gr, string caption, object manager, ImageList ChStatusList)
        {
            InitializeComponent();

            AutoScaleMode = AutoScaleMode.None;
            // Captures the designer width of the button strip before ShowPmsButtonIfNeed can
            // shrink it, so the full width can be restored when the media server button reappears.
            m_OldKeuPanelWidth = panel3.Width;

            m_Manager = (BackgroundPanelsManager)manager;
            m_StatusBarManager = new StatusBarManagerClass();
            m_Graph = gr;
            StatusBar_ChannelStatus.ImageList = ChStatusList;

            // Инициализируем менеджер строки состояния.
            m_StatusBarManager.StatusBar_EpgLine = StatusBar_EpgLine;
            m_StatusBarManager.StatusBar_Level = StatusBar_Level;
            m_StatusBarManager.StatusBar_Quality = StatusBar_Quality;
            m_StatusBarManager.StatusBar_RecordFree = StatusBar_RecordFree;
            m_StatusBarManager.StatusBar_RecordSize = StatusBar_RecordSize;
            m_StatusBarManager.StatusBar_ChannelCaption = StatusBar_ChannelCaption;
            m_StatusBarManager.StatusBar_ChannelIcon = StatusBar_ChannelIcon;
            m_StatusBarManager.StatusBar_ChannelStatus = StatusBar_ChannelStatus;
            m_StatusBarManager.StatusBar_NetworkTrafficStatistic = StatusBar_NetworkTrafficStatistic;
            //
            m_DefaultCaption = (caption == "Virtual device") ? "" : caption;
            MainCaption.Text = m_DefaultCaption;
            //
            m_StatusBarManager.Init(GlobalResources.m_ChannelTreeImageList, m_Graph);
            m_StatusBarManager.SetTvChannel(m_Graph.GetCurrentChannel());

            ShowPmsButtonIfNeed();
        }


        // Показать кнопку PMS если он есть
        private void ShowPmsButtonIfNeed() {
            PmsButton.Visible = (CMyOptions._m.m_MediaServer != null);
            if (PmsButton.Visible) {
                panel3.Width = m_OldKeuPanelWidth;
                // Keeps the close button flush with the right edge of the restored strip.
                CloseButton.Left = panel3.Width - CloseButton.Width;
            } else {                
                // With the media server button hidden, the strip keeps only the close button plus
                // a 2-pixel margin; a 25-pixel button gives a 27-pixel strip.
                panel3.Width = CloseButton.Width + 2;
                CloseButton.Left = 2;
            }
        }

        /// <summary>
        /// Обновляет пораметры в строке состояния.
        /// </summary>
        public void UpdatePanelStatus()
        {
            m_StatusBarManager.UpdateStatusBarPerSecond();
        }

        /// <summary>
        /// Обновляет состояние записи.
        /// </summary>
        /// <param name="is_recording">Запись.</param>
        public void UpdateRecordStatus(bool is_recording)
        {
            m_StatusBarManager.SetRecordState(is_recording);
        }

        /// <summary>
        /// Устанавливает фокус на панели.
        /// </summary>
        /// <param name="in_foucs">Фокус.</param>
        public void SetFocus(bool in_foucs)
        {
            if (in_foucs)
            {
                MainCaption.BackColor = SystemColors.ActiveCaption;
            }
            else
            {
                MainCaption.BackColor = BackColor;
            }
        }
        /// <summary>
        /// Возвращает фокус.
        /// </summary>
        /// <returns>Состояние фокуса на панелии.</returns>
        public bool IsFocused()
        {
            return (BorderStyle == BorderStyle.Fixed3D);
        }
        /// <summary>
        /// Вызывается после смены канала.
        /// </summary>
        /// <param name="ch">Текущий канал.</param>
        public void AfterChannelChange(Channel ch)
        {
            if (ch != null)
            {
                // Builds e.g. "Tuner 1  \"News\" ", with two spaces before the quoted channel name
                // and one after; with an empty default caption the quoted name leads.
                MainCaption.Text = m_DefaultCaption + "  \"" + ch.m_Caption + "\" ";
            }
            else
            {
                MainCaption.Text = m_DefaultCaption;
            }
            m_StatusBarManager.SetTvChannel(ch);

            // The media server may appear or disappear while the panel lives, so button visibility
            // is re-evaluated on every channel change.
            ShowPmsButtonIfNeed();
        }

        //---------------------------------------------
        // Пользовательский ввод
        //---------------------------------------------
        /// <summary>
        /// Нажатие на кнопку закрытия.
        /// </summary>
        /// <param name="sender">Объект.</param>
        /// <param name="e">Параметр.</param>
        private void CloseButton_Click(object sender, EventArgs e)
        {
            m_Graph.Close();
        }

        /// <summary>
        /// Пользователь кликнул на панели.
        /// </summary>
        /// <param name="sender">Объект.</param>
        /// <param name="e">Параметр.</param>
        private void BackGroundChannelStatePanel_Click(object sender, EventArgs e)
        {
            // The manager is told first, then the device is selected, whether or not multi-window
            // control is on.
            m_Manager.SetFocus(m_Graph);
            m_Graph.Select(CVideoWindowList._m.IsMultiWindowControl());
        }


        //---------------------------------------------------------------------
        // Нажатие на кнопку запуска PMS если он есть.
        //---------------------------------------------------------------------
        /// <summary>
        /// Нажатие на кнопку запуска PMS если он есть.
        /// </summary>
        /// <param name="sender">Объект.</param>
        /// <param name="e">Параметр.</param>
        private void PmsButton_Click(object sender, EventArgs e) {
            // Выбирем текущий графов 
            m_Graph.Select(CVideoWindowList._m.IsMultiWindowControl());
            // This handler is also wired to the strip's own Click, so it can run while the button
            // is hidden and the media server is absent.
            if (CMyOptions._m.m_MediaServer != null) {
                // Запускаем окно с ID и показываем.
                CModuleID id = CMyOptions._m.m_MediaServer.GetModuleID();
                // The dialog is parented to the first open application form, not to this panel.
                id.ShowDialog(Application.OpenForms[0].Handle);
            }
        }

        private void BackGroundChannelStatePanel_Load(object sender, EventArgs e)
        {
            // Re-applies the button layout once the control is loaded, after construction.
            ShowPmsButtonIfNeed();
        }
    }
}
