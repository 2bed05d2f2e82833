/*
 * Formats money and plain numbers for display and gives the XP needed for each level;
 * MoneyExtensions forwards float and int values to MoneyStr with no decimal flag.
 */
using UnityEngine;

public class TsTools : MonoBehaviour {

	public static string MoneyStr(float val, bool? showDecimal = null){
		
		// Zero is returned as fixed text because the "#,#" format turns 0 into an empty string.
		if (val == 0) {
			
			return "€ 0,00";
		}
		if (showDecimal == true) {
		
			return "€ " + string.Format ("{0:n}", val);
		}
		return "€ " + string.Format("{0:#,#}",val);
	}

	public static string NumberStr(float val){
		if (val == 0) {

			return "0,00";
		}
		return string.Format("{0:#,#}",val);
	}

	public static int XpToLevelUp(int lvl){
		// Grows by 200 per level: level 1 needs 1000 and level 5 needs 1800.
		return 1000 + (lvl - 1) * 200;
	}
}

public static class MoneyExtensions {

	public static string MoneyStr(this float val){
		return TsTools.MoneyStr(val);
	}

	public static string MoneyStr(this int val){
		return TsTools.MoneyStr(val);
	}
}
