/*
 * Caches the Middle, Left and Right layer indices on first access, and maps the ids 0, 1 and 2 to
 * them.
 */
using UnityEngine;

public static class Layers { 
	private static int _middle;
	private static int _left;
	private static int _right;

	public static int middle {
		get { 
			// Zero serves as the not-yet-looked-up marker, so a layer whose index really is 0 is
			// looked up again on every access.
			if (_middle == 0) {
				_middle = LayerMask.NameToLayer ("Middle");
			}
			return _middle;
		}
	}

	public static int left {
		get { 
			if (_left == 0) {
				_left = LayerMask.NameToLayer ("Left");
			}
			return _left;
		}
	}

	public static int right {
		get { 
			if (_right == 0) {
				_right = LayerMask.NameToLayer ("Right");
			}
			return _right;
		}
	}

	public static int Get(int id) {
		switch (id) {
		case 0 : return middle;
		case 1 : return left;
		case 2 : return right;
		}
		// Any other id falls back to layer 0.
		return 0;
	}

}
