// Namespaces that only using directives name; no type is taken from them.

namespace ObbeNo.DataModelClr
{
}

namespace ObbeNo.MetroDCAMiscClr
{
}

namespace ObbeNo.Utility
{
}
