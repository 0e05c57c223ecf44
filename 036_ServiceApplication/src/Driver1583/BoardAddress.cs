/*
 * Board targets, external, internal or Broadcast; External is the zero default.
 */
namespace Driver1583 {
	public enum BoardAddress {
		External,
		Internal,
		Broadcast
	}
}
