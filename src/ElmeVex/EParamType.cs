/*
 * Declares the main window display modes and the kinds of parameter an action can take.
 */
namespace ElmeVex
  {
  public enum EMainFormMode
    {
    Normal,
    Fullscreen,
    TvWindow,
    }
  }
namespace ProgDvbNet .Actions
  {
  public enum EParamType
    {
    None = 0,
    Channel = 1,
    FileNAme = 2,
    Param = 3,
    ChannelList = 4
    }
  }
