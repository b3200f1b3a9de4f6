/*
 * Holds the three editable client settings and compares two instances field by field.
 */
namespace Selravik.Neon.Client.Configuration.Models
{
	public class Configuration
	{
		/// <summary>
		/// Ordinal string comparison of all three fields; passing null throws.
		/// </summary>
		public bool IsEqualTo(Configuration c)
		{
			return c.ApiKey == ApiKey && c.ServerUrl == ServerUrl && Culture == c.Culture;
		}
		public string ServerUrl { get; set; } = null;
		public string ApiKey { get; set; } = null;
		public string Culture { get; set; } = null;
	}
}
