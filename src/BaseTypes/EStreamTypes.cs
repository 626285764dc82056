namespace BaseTypes
{
  using BaseEngine.DeviceInfo;
  using System.Runtime.CompilerServices;

  /// <summary>Тип потоков в модуле </summary>
  /// <remarks>У каждого потока есть свой номер, по которому происходит обращение к нему, но как правило
  /// для каждого потока есть соответствующий метод в IControlImpl или в интерфейсах выделенных тюнеров. 
  /// Не выбокие потоки могут не быть определенными перед графом или при расчете графа, поэтому номер потока
  /// должен быть получен в функции WhenGraphCreate в режиме графа модулем либо после, при вызове GetStreams()
  /// Ввиде класса Iptv все равно подразумевает выделенный тюнер IOttTuner и использует именованные методы
  /// для возможности переиспользования кода в других приложениях. </remarks>
  /// <example>IControlImpl foo = new IControlImpl(); int AudiStreamsCount = foo.GetStreamsCount(StreamTypes.Audio);</example>
  public enum EStreamTypes
  {
    /// <summary>Внутренний поток аудио</summary>
    /// <include file='Document/DeviceStreams.xml' path='Stream/Audio'/>
    Audio = 1,

    /// <summary>Внутренний поток субтитр</summary>
    /// <include file='Document/DeviceStreams.xml' path='Stream/Subtitle'/>
    Subtitle = 2,

    /// <summary>Внутренний поток данных ССА (кондишнал аксесс)</summary>
    /// /// <include file='Document/DeviceStreams.xml' path='Stream/CaSystem'/>
    CaSystem = 5,
    /// <summary>Внутренний поток телетекста</summary>
    /// <include file='Document/DeviceStreams.xml' path='Stream/Teletext'/>
    Teletext = 7,

    /// <summary>Внутренний поток аудио в качестве метки</summary>
    /// <include file='Document/DeviceStreams.xml' path='Stream/HlsAudio'/>
    HlsAudio = 0x40,
    /// <summary>Внутренний поток субтитр в качестве метки</summary>
    /// <include file='Document/DeviceStreams.xml' path='Stream/HlsSubtitle'/>
    HlsSubtitles = 0x41,
  }
}
