namespace Alsanor.Foundation.Json
{
	/// <summary>
	/// Makes empty nodes to be filled with Mutable.MutableJSONNode.Add or JSONArray.Add. Reached
	/// as JSON.Factory.
	/// </summary>
	public class JSONFactory
	{
		public JSONNode CreateObjectAsNode()
		{
			return new JSONObject();
		}

		public JSONArray CreateArray()
		{
			return new JSONArray();
		}
	}
}
