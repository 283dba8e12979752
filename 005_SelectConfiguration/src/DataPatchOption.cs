/*
 * A plain record of settable properties describing one data patch source; Config.BuildSource holds
 * one.
 */
namespace SelectConfiguration {
	public class DataPatchOption {
		public string Key { get; set; }
		public string FolderName { get; set; }
		public string OriginPath { get; set; }
		public bool IsPublic { get; set; }
		public bool IsDefault { get; set; }
		public bool IsDeletable { get; set; }
		public bool IsHidden { get; set; }
	}
}
