// Stand-in for StrangeIoC: namespaces that game files import without using any type from them.
namespace strange.examples.signals
{
}

namespace strange.extensions.promise.api
{
}

namespace strange.extensions.mediation.impl
{
}
