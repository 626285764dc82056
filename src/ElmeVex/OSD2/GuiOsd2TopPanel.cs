using System.Windows.Forms;

namespace ElmeVex.OSD2
{
}
