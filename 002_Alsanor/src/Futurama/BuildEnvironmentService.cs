/*
 * Reports the build environment for tracking. Because type returns Production, the provider always
 * writes 0 under the env key.
 */
using Alsanor.Tracking.Parameters;
using System.Collections.Generic;

namespace Alsanor.Futurama {
  public static class BuildEnvironmentService {

     public class TrackingParameterProvider : IParameterProvider {
		private const int ENV_UNKNOWN = 4;
		private const int ENV_CI = 1;
		private const int ENV_STAGING = 2;
		private const int ENV_PRODUCTION = 0;

		public void AddParametersTo(Dictionary<string, object> data) {
			// Any type not matched below stays at code 4.
			int envStringId = ENV_UNKNOWN;

			switch (type) {
				case BuildEnvironmentTypeId.CI:
					envStringId = ENV_CI;
				break;
				case BuildEnvironmentTypeId.Staging:
					envStringId = ENV_STAGING;
				break;
				case BuildEnvironmentTypeId.Production:
					envStringId = ENV_PRODUCTION;
				break;
			}
			data["env"] = envStringId;
		}
     }

	public static BuildEnvironmentTypeId type {
		get {
			return BuildEnvironmentTypeId.Production;
		}
	}
  }
}
