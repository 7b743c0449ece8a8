/*
 * Holds only the item TYPE enumeration, with NONE at zero.
 */
using UnityEngine;

public class ItemData {
	public enum TYPE{
		NONE = 0,
		APPLE,
		GOLDEN_APPLE,
		EXPLOSION,
		BREAK,
	}
}
