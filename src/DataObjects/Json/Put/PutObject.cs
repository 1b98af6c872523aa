/*
 * Base for put payloads; opt-in serialization writes only its id and extid keys.
 */
using Newtonsoft.Json;

namespace GaldeDex.DataObjects.Json.Put {
	using DevExpress.Mvvm;

	[JsonObject(MemberSerialization.OptIn)]
	public class PutObject : BindableBase {
		[JsonProperty("id")]
		public long? Id { get; set; }
		[JsonProperty("extid")]
		public long? ExtId { get; set; }
	}
}
