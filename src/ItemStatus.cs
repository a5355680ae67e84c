/// <summary>
/// Shop item state; the values are the codes stored in the save's status arrays.
/// </summary>
public enum ItemStatus {
	locked = 0,
	unlocked = 1,
	chosen = 2,
	facebook = 3,
	instagram = 4
}
