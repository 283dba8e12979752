/*
 * Lists the build variants with explicit numeric values, and TEST sits apart at 99.
 */
namespace SelectConfiguration {

	public enum BuildVersion {
		CSO = 1,
		CUSTOMER = 2,
		INTERNAL = 3,
		OEM = 4,
		ONLINE = 5,
		ASIA_CUSTOMER = 6,
		MEA = 7,
		COMPONENTONLY = 8,
		MVC5Select = 9,
		Provision = 10,
		selectDev = 11,
		TEST = 99
	}
}
