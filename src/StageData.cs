/*
 * Holds plain grid data: a cell index pair, and a block row whose blockRelease releases each block
 * and nulls its slot without shrinking the list.
 */
using System.Collections.Generic;

public struct IntPosition2D {
	public int x;
	public int y;
	public IntPosition2D( int in_x, int in_y ) {
		x = in_x;
		y = in_y;
	}
}

public class LINEDATA {
	public float y;
	public int blockNum;
	public List< BlockData > block;
	public LINEDATA() {
		block = new List< BlockData >();
	}
	public void blockRelease() {
		for (int i=0;i<blockNum;i++) {
			if (block[i]!=null) {
				block[i].release();
			}
			block[i] = null;
		}
	}
	~LINEDATA() {
		block.Clear();
	}
}
