/*
 * States of a short-circuit test; NotStarted is the zero default.
 */
namespace ServiceApplication.Devices.switch1583 {
	public enum ShortCircuitTestState : int {
		NotStarted,
		InProgress,
		Failed,
		Successful
	}
}
