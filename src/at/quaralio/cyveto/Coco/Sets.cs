using System.Collections;

namespace at.quaralio.cyveto.Coco {
//------------------------- Sets -----------------------------

public class Sets {
	/// <summary>
	/// Counts the set bits, so {1,0,1} gives 2.
	/// </summary>
	public static int Elements (BitArray s) {
		int max = s.Count; int n = 0;
		for (int i = 0; i < max; i++) if (s[i]) n++;
		return n;
	}

	public static bool Equals (BitArray a, BitArray b) {
	/* Check whether the sets a and b are equal */
		int size = a.Count;
		// Only a.Count positions are compared, so b must be at least as long or indexing throws.
		for(int i = 0; i < size; i++) {
			if(a[i] != b[i])
				return false;
		}
		return true;
	}

	public static bool Intersect (BitArray a, BitArray b) {
	/* Check whether the sets a and b have at least one element in common */
		int size = a.Count;
		for(int i = 0; i < size; i++) {
			if(a[i] && b[i])
				return true;
		}
		return false;
	}

	public static void Subtract (BitArray a, BitArray b) {
	/* Subtract the set b from the set a */
		BitArray b1;
		// Not flips the set in place, so it works on a clone to leave b unchanged. a is changed in
		// place, and And requires both sets to have the same length.
		b1 = (BitArray)b.Clone();
		a.And (b1.Not ());
	}

}

//------------------------ CharClass ------------------------

public class CharClass {
	public int n;// char class number
	public string name;// class name
	public CharSet set;// set of characters in this class
	public CharClass(string name, CharSet s){this.name = name; set = s;}
} // end CharClass

} // end namespace
