// DaldeRix namespaces that callers import but that hold no type the program uses.
namespace DaldeRix.Common
{
}

namespace DaldeRix.Winapi
{
}

namespace DaldeRix.Configuration
{
}

namespace DaldeRix.ControlSet
{
}

namespace DaldeRix.CrossMini
{
}

namespace DaldeRix.CrossGUI
{
}
