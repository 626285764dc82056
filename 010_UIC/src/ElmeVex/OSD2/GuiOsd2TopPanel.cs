using System.Windows.Forms;
using UIC.Main;

namespace ElmeVex.OSD2
{
}
