using System;
using System.Collections.Generic;
using System.IO;
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Handle serialisation of the cdn manifest file maintained by the build server.
	/// The manifest maps a single or multiple bundles paths to a list of serialized Asset Bundle descriptions, we call version entries.
	///
	/// At runtime every version entry is evaluated against the clients app version and the client's storage media state.
	/// For every path the version entry which points to the latest version of the asset. If the client opts to
	/// download this asset, the path will be appended to the content url from the clients content url configuration.
	/// </summary>
	public class CDNManifest : Dictionary<string, List<CDNManifest.VersionEntry>>
	{
		public class VersionEntry
		{
			/// <summary>
			/// Path to the asset. This can be either relative to a content url source or absolute path.
			/// </summary>
			/// <value>The URL.</value>
			public string url { get; set; }
			[JsonIgnore] public const string MIN_APP_VERSION_NOT_SET = "";

			/// <summary>
			/// The md5 of the asset, taken from the file name starting at its last '_'.
			/// </summary>
			/// <value>The md5.</value>
			[JsonIgnore]
			public string md5
			{
				get
				{
					string fileName = Path.GetFileNameWithoutExtension(this.url);
					// The result keeps the leading '_'; e.g. "tex_ab12.unity3d" gives "_ab12".
					// With no '_' in the name, LastIndexOf returns -1 and Substring throws.
					return fileName.Substring(fileName.LastIndexOf("_"));
				}
			}

			[JsonIgnore] public const int BUNDLE_VERSION_NOT_SET = -1;

			/// <summary>
			/// Length of the file.
			/// </summary>
			/// <value>The size of the file.</value>
			public int fileSize { get; set; }

			/// <summary>
			/// The version this asset should be synced under to. If you have assets with duplicate md5 sums, 
			/// you may increase the their version in order to have an additional resource set.
			/// </summary>
			/// <value>The file version.</value>
			public int fileVersion { get; set; }

			[JsonIgnore] public const string KEY_MIN_APP_VERSION = "minAppVersion";

			/// <summary>
			/// Holds the free-form key/value pairs that minAppVersion and bundleVersion are read
			/// from.
			/// </summary>
			public Dictionary<string, string> metadata = new Dictionary<string, string> ();

			/// <summary>
			/// Minimum version of the app needed to support unity assets.
			/// </summary>
			/// <value>The minimum app version.</value>
			[JsonIgnore]
			public string minAppVersion
			{
				get
				{
					string v;
					metadata.TryGetValue (KEY_MIN_APP_VERSION, out v);
					// A missing key gives an empty string, equal to MIN_APP_VERSION_NOT_SET, so
					// callers check against that constant rather than null.
					return v ?? string.Empty;
				}
			}

			[JsonIgnore] public const string KEY_BUNDLE_VERSION = "bundleVersion";

			[JsonIgnore]
			public int bundleVersion
			{
				get
				{
					// A missing or non-integer "bundleVersion" value gives BUNDLE_VERSION_NOT_SET
					// (-1); e.g. "7" gives 7 and "7a" gives -1.
					int bundleVersion = BUNDLE_VERSION_NOT_SET;
					int parsedValue;
					string value;

					metadata.TryGetValue (KEY_BUNDLE_VERSION, out value);

					if (value != null && int.TryParse (value, out parsedValue))
					{
						bundleVersion = parsedValue;
					}

					return bundleVersion;
				}
			}
		}
	}
}
