/// <summary>
/// Unordered pair of strings: two pairs are equal when they hold the same values in either order,
/// so (x, y) equals (y, x), and the hash adds both halves so swapped pairs hash alike, which keeps
/// set and dictionary lookups consistent.
/// </summary>
public class BombPair {
	
	public string a;
	public string b;
	
	public BombPair(string pa, string pb) {
		a=pa;
		b=pb;
	}
	
	public override bool Equals(object obj) {
		return CompareTo(obj as BombPair);
	}
	
	public override int GetHashCode() {
		return a.GetHashCode()+b.GetHashCode();
	}
	
	public bool CompareTo(BombPair pair) {
		
		bool result = false;
		
		if (pair == null) return result;
		
		result = result || pair.a==a && pair.b==b;
		result = result || pair.a==b && pair.b==a;
		
		return result;
	}
	
	public bool CompareTo(string pa, string pb) {
		bool result = false;
		
		result = result || pa==a && pb==b;
		result = result || pa==b && pb==a;
		
		return result;
	}
	
}
