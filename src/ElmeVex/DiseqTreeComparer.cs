/*
 * Captures a helper's saved status at construction and later checks it, passing the owner window.
 */
using System.Windows.Forms;
using Microsoft.Win32;

using M=ElmeVex.CD.TvSources;

namespace ElmeVex
{
public class DiseqTreeComparer
{
	M.CompareDiseqTreeHelper m_Save = new M.CompareDiseqTreeHelper();

	public DiseqTreeComparer()
	{
		// Construct before the changes that should be compared.
		m_Save.SaveStatus();
	}

	public bool Check( IWin32Window parant )
	{
		return m_Save.CheckStatus2( parant );
	}
}//end of class
}//end of namespace
