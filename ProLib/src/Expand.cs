/*
 * Builds polynomial expansion terms over lettered data columns and turns them into numeric
 * vectors. get_Expanded_List forms every Power-letter word from the first Number_Columns letters,
 * sorts each word's letters and drops duplicates, leaving one string per monomial.
 * get_Expansion_Poly_Vector maps such a string to column indices, and get_Expansion_Vector
 * multiplies those columns row by row.
 */
namespace ProLib
{
	public class EXPAND
	{

		/// <summary>
		/// With null previous_strings, returns the first nc letters (nc at most 26). Otherwise
		/// appends each letter to each previous string, so {"A","B"} with nc=2 gives
		/// {"AA","AB","BA","BB"}.
		/// </summary>
		private static string[] get_nc_strings(int nc, string[] previous_strings) {

		    string[] ta = { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z"  };
			string[] sa = null;
			int j;
			int k;
			int i;
			int m;

			if (previous_strings == null) {
				sa = new string[nc];
				for (j=0; j<nc; j++) {
					sa[j] = ta[j] != null ? ta[j] : "";
				}
			} else {
				k = 0;
				sa = new string[nc*previous_strings.Length];
				for (i=0; i<previous_strings.Length; i++) {
					for (m=0; m<nc; m++) {
						sa[k] = previous_strings[i] + ta[m];
						k = k + 1;
					}
				}
			}

			return sa;
		}

		/// <summary>
		/// Emits only characters A–Z, in alphabetical order with repeats kept, so "BAB" gives
		/// "ABB"; any other character is dropped.
		/// </summary>
		private static string fetch_Ordered_String(string Unordered_string) {
			string Ordered_string = "";
			char[] orderedChars  = { 'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J', 'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S', 'T', 'U', 'V', 'W', 'X', 'Y', 'Z' }  ;
			
			char[] orderList     = Unordered_string.ToCharArray();
			for (int n = 0; n < (26); n++) {
				for (int i=0; i<(orderList.Length); i++) {
					if (orderList[i] == orderedChars[n]) {
						Ordered_string = Ordered_string + orderedChars[n];
					}
				}
			}
			return Ordered_string;

		}

		/// <summary>
		/// Overwrites each input entry with its letter-sorted form, then copies the first of each
		/// run of equal strings after the array sort; needs at least one entry and equal strings
		/// adjacent.
		/// </summary>
		private static string[] get_Ordered_String_With_Removed_Duplicates(string[] UnOrdered_String) {
			int i;
			int j;
			int k;
			int Number_Uneque;
		    int Number_Entries = UnOrdered_String.Length;

			Number_Uneque = 1;

		    for (int n = 0; n < (Number_Entries); n++) {
				UnOrdered_String[n] = fetch_Ordered_String(UnOrdered_String[n]);
			}
			
			Sort.StringVectorSort(UnOrdered_String, 0, Number_Entries-1);
		    for (j=1; j<Number_Entries; j++) {
				if (UnOrdered_String[j-1] != UnOrdered_String[j]) {
					Number_Uneque = Number_Uneque + 1;
				}
			}
		    string[] pc = new string[Number_Uneque];
			pc[0] = UnOrdered_String[0];
			k = 1;
			for (i=1; i<Number_Entries; i++) {
				if (UnOrdered_String[i-1] != UnOrdered_String[i]) {
					pc[k] = UnOrdered_String[i];
					k = k + 1;
				}
			}
			return pc;
		}

		/// <summary>
		/// Power must be 2 through 10, else null. Number_Columns^Power words are built before
		/// deduplication: 2 columns, Power 2 gives AA, AB, BA, BB, reduced to AA, AB, BB.
		/// </summary>
		public static string[] get_Expanded_List(int Number_Columns, int Power) {

			string[] a = get_nc_strings(Number_Columns, null);
			string[] b = null;
    
			if (Power == 2) {
				b = get_nc_strings(Number_Columns, a);
				return get_Ordered_String_With_Removed_Duplicates(b);
			}
			string[] c = get_nc_strings(Number_Columns, a);

			if (Power == 3) {
				b = get_nc_strings(Number_Columns,c);
				return get_Ordered_String_With_Removed_Duplicates(b);
			}
			string[] d = get_nc_strings(Number_Columns, c);
    
			if (Power == 4) {
				b = get_nc_strings(Number_Columns, d);
				return get_Ordered_String_With_Removed_Duplicates(b);
			}
			string[] px = get_nc_strings(Number_Columns, d);
    
			if (Power == 5) {
				b = get_nc_strings(Number_Columns, px);
				return get_Ordered_String_With_Removed_Duplicates(b);
			}
			string[] f = get_nc_strings(Number_Columns, px);
    
			if (Power == 6) {
				b = get_nc_strings(Number_Columns, f);
				return get_Ordered_String_With_Removed_Duplicates(b);
			}
			string[] g = get_nc_strings(Number_Columns, f);
    
			if (Power == 7) {
				b = get_nc_strings(Number_Columns, g);
				return get_Ordered_String_With_Removed_Duplicates(b);
			}
			string[] h = get_nc_strings(Number_Columns, g);
    
			if (Power == 8) {
				b = get_nc_strings(Number_Columns, h);
				return get_Ordered_String_With_Removed_Duplicates(b);
			}
			string[] i = get_nc_strings(Number_Columns, h);
    
			if (Power == 9) {
				b = get_nc_strings(Number_Columns, i);
				return get_Ordered_String_With_Removed_Duplicates(b);
			}
			string[] j = get_nc_strings(Number_Columns, i);
    
			if (Power == 10) {
				b = get_nc_strings(Number_Columns, j);
				return get_Ordered_String_With_Removed_Duplicates(b);
			}

			return null;
		}
	
		/// <summary>
		/// TermStr must hold only A–Z; "ABB" gives {0,1,1}.
		/// </summary>
		public static int[] get_Expansion_Poly_Vector(string TermStr) {

			int[] a = new int[TermStr.Length];
			char[] c  = { 'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J', 'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S', 'T', 'U', 'V', 'W', 'X', 'Y', 'Z' }  ;
			
			for (int b=0; b<TermStr.Length; b++) {
				int i = 0;
				char d = TermStr[b];
				while (c[i] != d) {
					i = i + 1;
				}
				a[b] = i;
			}
			return a;
		}

		/// <summary>
		/// Multiset count (Columns+Power-1)!/(Power!(Columns-1)!); 3 columns, Power 2 gives
		/// 4!/(2!·2!) = 6.
		/// </summary>
		public static int calc_Number_Expansion_Terms(int Columns, int Power) {
			return (int)(Fact(Columns+Power-1)/(Fact(Power)*Fact(Columns-1)));
		}
	
		private static double Fact(int n) {
			if (n<2) {
				return 1.0;
			}
			return Fact(n-1)*n;
		}

		public static void get_Nth_Expansion_Term(int Columns, int Power, int Term, out int[] Poly, out string MeaningfulColumnName) {
			Poly = new int[Power];
			for (int t=0; t<Power; t++){
				Poly[t] = 0;
			}
			MeaningfulColumnName = "Ex";
		}
	
		/// <summary>
		/// Power! divided by the factorials of the first p exponents in Poly; Power 3 with {2,1}
		/// gives 6/2 = 3.
		/// </summary>
		private static double calc_Expansion_Coef(int p, int Power, int[] Poly) {
			double d = 1.0;
			for (int n=0; n<p; n++) {
				d *= Fact(Poly[n]);
			}
			return Fact(Power)/d;
		}
	
		/// <summary>
		/// Each row starts at Coef and is multiplied by the column each Poly entry names, so
		/// {0,1,1} yields Coef·x0·x1² per row.
		/// </summary>
		public static double[] get_Expansion_Vector(int n, int p, int[] Poly, double Coef, double[,] dataMatrix)
		{
		    int j;
			int d;

		    double[] tv = new double[n];
			for (j=0; j<n; j++) {
				tv[j] = Coef;
			}
			for (int i=0; i<Poly.Length; i++) {
				d = Poly[i];
				for (j=0; j<n; j++) {
					tv[j] *= dataMatrix[j, d];
				}
			}
			return tv;
		}
	}
}
