/*
 * Slot conditions; Unknown is zero, so an unset SlotState reads Unknown.
 */
namespace ServiceApplication.Devices.switch1583 {
	public enum SlotState : int {
		Unknown,
		Empty,
		Normal,
		ShortCircuit
	}
}
