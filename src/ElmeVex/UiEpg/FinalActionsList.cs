namespace ElmeVex.UiEpg
{
  using System.Collections.Generic;

  using ElmeVex.Actions;

  using global::ElmeVex;
  using global::BaseEngineCP;

  /// <summary>
  /// List of post-completion actions associated
  /// with the Schedule Manager Dialog.
  /// </summary>  
  class FinalActionsList
  {
    // Holds all the captions and values possible for the post-completion actions
    SortedDictionary<string, ESchedulerCommand> m_FinalCommands =
      new SortedDictionary<string, ESchedulerCommand>();

    /// <summary>
    /// Captions come from the global action list at construction, so it must be initialised before
    /// this list is built.
    /// </summary>
    public FinalActionsList()
    {
      // The empty caption maps to None, and because SortedDictionary orders strings, it sorts
      // first in GetCaptions. Add throws on a duplicate key, while the indexer assignments below
      // silently overwrite, so two commands sharing a caption keep only the later one.
      m_FinalCommands.Add("", ESchedulerCommand.None);

      foreach (ESchedulerCommand cmd in new[] { ESchedulerCommand.StandBy, ESchedulerCommand.Hibernate, ESchedulerCommand.PowerOff, ESchedulerCommand.Exit })
        m_FinalCommands[CActionList._m.Sch_GetCaptionOfCommand(cmd, BaseEngine.ESetChildChannelMode.Normal)] = cmd;
    }

    /// <summary>
    /// Return the command corresponding to the caption
    /// </summary>
    /// <param name="s">Caption of which to get the corresponding command</param>
    public ESchedulerCommand GetCommand(string s) { return m_FinalCommands[s]; }

    /// <summary>
    /// Get all the captions
    /// </summary>
    /// <returns>A caption array</returns>
    public string[] GetCaptions()
    {
      // Keys are copied in sorted order, empty caption first.
      string[] captions = new string[m_FinalCommands.Keys.Count];
      m_FinalCommands.Keys.CopyTo(captions, 0);
      return captions;
    }
  }
}
