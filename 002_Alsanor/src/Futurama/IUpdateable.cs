/*
 * Declares a single entry point for objects that take new data as a parsed JSON node.
 */
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
    public interface IUpdateable
    {
        void Update(JSONNode data);
    }
}
