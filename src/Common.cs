/*
 * Movement and control mode enums, and a block's grid cell and type.
 */
using UnityEngine;

public enum MOVEMODE {
		WAIT,
		RIGHT,
		LEFT,
		FALL,
		STUN,
}

public enum CTRLMODE {
		NORMAL,
		SCROLL,
		END,
}

public struct BLOCKSTATE {
		public int index_x;
		public int index_y;
		public BlockData.TYPE type;
}
