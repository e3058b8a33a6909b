/*
 * Base for helpers that keep a FacebookService reference and are driven by an Update call with the
 * current time.
 */
using Foundation.Tasks;

namespace Alsanor.Futurama
{
    public abstract class FacebookSubService
    {
        protected readonly FacebookService _facebookService;

        protected FacebookSubService(FacebookService facebookService)
        {
            _facebookService = facebookService;
        }

        public abstract void Update(float currentTime);
    }
}
