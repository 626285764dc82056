// Namespaces of the skin library that callers import but that hold no type of their own yet.
namespace DaldeRix.Skins.Docking
{
}

namespace DaldeRix.Skins.EPGTimeLine
{
}

namespace DaldeRix.Skins.TempCollections
{
}

namespace DaldeRix.Skins.Dialogs
{
}

namespace DaldeRix.Skins.ChannelTree
{
}
