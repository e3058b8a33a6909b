// Stand-in for outside libraries that game files import without using anything from them: the namespaces only.
namespace usit.impl
{
}

namespace Coconut
{
}

namespace VoBSystems.AudioService.Api
{
}

namespace PXML
{
}

namespace Facebook.Android
{
}

namespace Substance.Game
{
}

namespace Substance.Time
{
}

namespace Substance.Experimental
{
}

namespace Substance.Collections.Immutable
{
}

namespace strange.extensions.mediation.api
{
}
