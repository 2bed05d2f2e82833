/*
 * Exposes each saved game value as a static property over Unity's PlayerPrefs or the ObscuredPrefs
 * store, so callers read and write saved state without handling keys themselves. Display settings,
 * names and map choices go through PlayerPrefs, while progress, money, job details and purchases
 * go through ObscuredPrefs. Each getter passes the default that is returned while its key has
 * never been written. The truck values build their key from CurrentTruck at the moment of the
 * call, so set CurrentTruck before reading or writing them. Nothing here calls PlayerPrefs.Save.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Prefs : MonoBehaviour {
	/* GENERIC PREFS
	 */
	public static string Player {
		// Stored in PlayerPrefs, not ObscuredPrefs; reads "Guest" until a name is saved.
		get {
			return PlayerPrefs.GetString ("rp1lsadl", "Guest");
		}
		set {
			PlayerPrefs.SetString ("rp1lsadl", value);
		}
	}

	public static string Company {
		get {
			return PlayerPrefs.GetString ("cmasdas34o", "Company");
		}
		set {
			PlayerPrefs.SetString ("cmasdas34o", value);
		}
	}

	/// <summary>
	/// Reads false until something stores true.
	/// </summary>
	public static bool IsTrailerContacted {
		get {
			return ObscuredPrefs.GetBool ("acabaacoo", false);
		}
		set {
			ObscuredPrefs.SetBool ("acabaacoo", value);
		}
	}
	/// <summary>
	/// No default is passed, so an unset key yields whatever fallback ObscuredPrefs itself uses.
	/// </summary>
	public static Vector3 LastPosition {
		get {
			return ObscuredPrefs.GetVector3 ("ens324oner23");
		}
		set {
			ObscuredPrefs.SetVector3 ("ens324oner23", value);
		}
	}

	/// <summary>
	/// LastRotation and LastTrailerRotation use separate keys, so the truck and trailer
	/// orientations are saved independently.
	/// </summary>
	public static Quaternion LastRotation {
		get {
			return ObscuredPrefs.GetQuaternion ("en3ss324123");
		}
		set {
			ObscuredPrefs.SetQuaternion ("en3ss324123", value);
		}
	}

	public static Quaternion LastTrailerRotation {
		get {
			return ObscuredPrefs.GetQuaternion ("e123n3ss324123");
		}
		set {
			ObscuredPrefs.SetQuaternion ("e123n3ss324123", value);
		}
	}

	/// <summary>
	/// Starts at 1 and feeds XpToLevelUp below.
	/// </summary>
	public static int Level {
		get {
			return ObscuredPrefs.GetInt ("sdfk3456kdkf34", 1);
		}
		set {
			ObscuredPrefs.SetInt ("sdfk3456kdkf34", value);
		}
	}

	public static int Xp {
		get {
			return ObscuredPrefs.GetInt ("ppsapd324x", 0);
		}
		set {
			ObscuredPrefs.SetInt ("ppsapd324x", value);
		}
	}

	/// <summary>
	/// A new save starts with 10000 money.
	/// </summary>
	public static float Money {
		get {
			return ObscuredPrefs.GetFloat ("s5sad342kksd", 10000.0f);
		}
		set {
			ObscuredPrefs.SetFloat ("s5sad342kksd", value);
		}
	}

	/// <summary>
	/// Reads true until code stores false, so it stays true across launches until it is written.
	/// </summary>
	public static bool FirstRun {
		get {
			return ObscuredPrefs.GetBool ("fsfsaiir32sxsdi", true);
		}
		set {
			ObscuredPrefs.SetBool ("fsfsaiir32sxsdi", value);
		}
	}

	/// <summary>
	/// Falls back to a fixed truck name. It also serves as the key suffix for every per-truck value
	/// below, so changing it switches which damage, fuel, colour and item slots are read.
	/// </summary>
	public static string CurrentTruck {
		get {
			return ObscuredPrefs.GetString ("csad2334lkkdnfnns2", "Renault");
		}
		set {
			ObscuredPrefs.SetString ("csad2334lkkdnfnns2", value);
		}
	}

	/// <summary>
	/// Uses a different key from Job.Time, so the two values never overwrite each other.
	/// </summary>
	public static long Time {
		get {
			return ObscuredPrefs.GetLong ("zelidegtasd3", 0);
		}
		set {
			ObscuredPrefs.SetLong ("zelidegtasd3", value);
		}
	}

	/// <summary>
	/// Empty until a city is stored.
	/// </summary>
	public static string CurrentCity {
		get {
			return ObscuredPrefs.GetString ("knyasad3kkkg", string.Empty);
		}
		set {
			ObscuredPrefs.SetString ("knyasad3kkkg", value);
		}
	}

	/// <summary>
	/// Kept as a string in PlayerPrefs rather than as a number.
	/// </summary>
	public static string NavPercentage {
		get {
			return PlayerPrefs.GetString ("ncperd3asdk2", string.Empty);
		}
		set {
			PlayerPrefs.SetString ("ncperd3asdk2", value);
		}
	}

	public static int CompetedJobs {
		get {
			return ObscuredPrefs.GetInt ("ooooocjonasd2", 0);
		}
		set {
			ObscuredPrefs.SetInt ("ooooocjonasd2", value);
		}
	}

	/// <summary>
	/// Stored as an int, so it holds whole units only.
	/// </summary>
	public static int DistanceDriven {
		get {
			return ObscuredPrefs.GetInt ("oooammasur343x", 0);
		}
		set {
			ObscuredPrefs.SetInt ("oooammasur343x", value);
		}
	}

	public static float MoneyEarnt {
		get {
			return ObscuredPrefs.GetFloat ("akms34smmsd", 0);
		}
		set {
			ObscuredPrefs.SetFloat ("akms34smmsd", value);
		}
	}

	public static float MoneySpent {
		get {
			return ObscuredPrefs.GetFloat ("srfask34k2x", 0);
		}
		set {
			ObscuredPrefs.SetFloat ("srfask34k2x", value);
		}
	}

	/* JOB PREFS
	 */
	public static class Job {
		/// <summary>
		/// Name, From, To, Km and Time pass no default, so an unset key yields the ObscuredPrefs
		/// fallback for its type.
		/// </summary>
		public static string Name {
			get {
				return ObscuredPrefs.GetString ("tnasdas");
			}
			set {
				ObscuredPrefs.SetString ("tnasdas", value);
			}
		}

		public static int JobID {
			get {
				return ObscuredPrefs.GetInt ("cwerjoasd", 0);
			}
			set {
				ObscuredPrefs.SetInt ("cwerjoasd", value);
			}
		}

		public static string From {
			get {
				return ObscuredPrefs.GetString ("jfoeasmd");
			}
			set {
				ObscuredPrefs.SetString ("jfoeasmd", value);
			}
		}

		public static string To {
			get {
				return ObscuredPrefs.GetString ("joasdkalsd");
			}
			set {
				ObscuredPrefs.SetString ("joasdkalsd", value);
			}
		}

		/// <summary>
		/// Falls back to 1 rather than 0 when no job has been stored.
		/// </summary>
		public static float Reward {
			get {
				return ObscuredPrefs.GetFloat ("rqwddnje", 1f);
			}
			set {
				ObscuredPrefs.SetFloat ("rqwddnje", value);
			}
		}

		public static int Km {
			get {
				return ObscuredPrefs.GetInt ("kaaaackkkkam");
			}
			set {
				ObscuredPrefs.SetInt ("kaaaackkkkam", value);
			}
		}

		public static long Time {
			get {
				return ObscuredPrefs.GetLong ("voovtmjb");
			}
			set {
				ObscuredPrefs.SetLong ("voovtmjb", value);
			}
		}
	}

	/* SETTING PREFS
	 */
	public static string Quality {
		// Settings are kept in PlayerPrefs as plain strings and numbers.
		get {
			return PlayerPrefs.GetString ("kl33440ddo", "High");
		}
		set {
			PlayerPrefs.SetString ("kl33440ddo", value);
		}
	}

	public static string Shadows {
		get {
			return PlayerPrefs.GetString ("ssgold334xv", "On");
		}
		set {
			PlayerPrefs.SetString ("ssgold334xv", value);
		}
	}

	/// <summary>
	/// Stored as the text "On" or "Off"; any other stored text, including an unset key, reads as
	/// false.
	/// </summary>
	public static bool ColorGrading {
		get {
			return PlayerPrefs.GetString ("seklsln34x44", "Off") == "On";
		}
		set {
			PlayerPrefs.SetString ("seklsln34x44", value == false ? "Off" : "On");
		}
	}

	/// <summary>
	/// Uses a key separate from ColorGrading, so the two toggles are independent.
	/// </summary>
	public static bool Bloom {
		get {
			return PlayerPrefs.GetString ("seklsln34x4blm4", "Off") == "On";
		}
		set {
			PlayerPrefs.SetString ("seklsln34x4blm4", value == false ? "Off" : "On");
		}
	}

	public static float Audio {
		get {
			return PlayerPrefs.GetFloat ("sssveerrr3xahyj", 1f);
		}
		set {
			PlayerPrefs.SetFloat ("sssveerrr3xahyj", value);
		}
	}

	/// <summary>
	/// Reads 0 until a value is stored.
	/// </summary>
	public static float Sensitivity {
		get {
			return PlayerPrefs.GetFloat ("hasss3ssmm3112", .0f);
		}
		set {
			PlayerPrefs.SetFloat ("hasss3ssmm3112", value);
		}
	}

	/// <summary>
	/// Reads 1.5 until a value is stored.
	/// </summary>
	public static float Resolution {
		get {
			return PlayerPrefs.GetFloat ("xjjsj44jcozbun", 1.5f);
		}
		set {
			PlayerPrefs.SetFloat ("xjjsj44jcozbun", value);
		}
	}

	/// <summary>
	/// Reads 2 until a value is stored.
	/// </summary>
	public static int Controller {
		get {
			return PlayerPrefs.GetInt ("dirbutgtysx", 2);
		}
		set {
			PlayerPrefs.SetInt ("dirbutgtysx", value);
		}
	}

	public static string Gear {
		get {
			return PlayerPrefs.GetString ("dirbutgtysgrx", "Auto");
		}
		set {
			PlayerPrefs.SetString ("dirbutgtysgrx", value);
		}
	}

	public static int Camera {
		get {
			return PlayerPrefs.GetInt ("nerdenbbaj3jajj3", 1);
		}
		set {
			PlayerPrefs.SetInt ("nerdenbbaj3jajj3", value);
		}
	}

	/* MAP PREFS
	 */
	public static string PreviousMap {
		// Passes null as the fallback, unlike CurrentMap, which falls back to "1".
		get {
			return PlayerPrefs.GetString ("ngdmee43maa3", null);
		}
		set {
			PlayerPrefs.SetString ("ngdmee43maa3", value);
		}
	}

	public static string CurrentMap {
		get {
			return PlayerPrefs.GetString ("bor3mmzm3ooo32dfg", "1");
		}
		set {
			PlayerPrefs.SetString ("bor3mmzm3ooo32dfg", value);
		}
	}

	/* TRUCK PREFS
	 */
	public static float TruckDamage {
		// The key is the prefix followed by CurrentTruck, so for a truck named "A" it is
		// "sdm33433mrikelmA". Each truck keeps its own damage value, which starts at 1.
		get { return PlayerPrefs.GetFloat ("sdm33433mrikelm" + CurrentTruck, 1f);}
		set{ PlayerPrefs.SetFloat ("sdm33433mrikelm" + CurrentTruck, value);}
	}

	/// <summary>
	/// The key has no truck suffix, so one trailer damage value is shared by every truck.
	/// </summary>
	public static float TrailerDamage {
		get{ return PlayerPrefs.GetFloat ("tramrkeklm3598", 1f);}
		set{ PlayerPrefs.SetFloat ("tramrkeklm3598", value);}
	}

	/// <summary>
	/// Stored per truck like TruckDamage and starts at 1 for a truck that has never been saved.
	/// </summary>
	public static float Fuel {
		get {
			return PlayerPrefs.GetFloat ("f33o495959ldsall3" + CurrentTruck, 1f);
		}
		set {
			PlayerPrefs.SetFloat ("f33o495959ldsall3" + CurrentTruck, value);
		}
	}

	/// <summary>
	/// TruckTopColor and TruckBottomColor are stored per truck and both start as "Red".
	/// </summary>
	public static string TruckTopColor {
		get { return PlayerPrefs.GetString ("sdm33433clrmrikelm" + CurrentTruck, "Red");}
		set{ PlayerPrefs.SetString ("sdm33433clrmrikelm" + CurrentTruck, value);}
	}

	public static string TruckBottomColor {
		get { return PlayerPrefs.GetString ("sdm33433clrmrikelbm" + CurrentTruck, "Red");}
		set{ PlayerPrefs.SetString ("sdm33433clrmrikelbm" + CurrentTruck, value);}
	}

	/// <summary>
	/// These item indices are stored per truck and start at 0 until an item is chosen.
	/// </summary>
	public static int TruckMiddleItem {
		get { return PlayerPrefs.GetInt ("sdm3sx33clrmrikelbm" + CurrentTruck, 0);}
		set{ PlayerPrefs.SetInt ("sdm3sx33clrmrikelbm" + CurrentTruck, value);}
	}

	public static int TruckBottomItem {
		get { return PlayerPrefs.GetInt ("bot3sx33clrmrikelbm" + CurrentTruck, 0);}
		set{ PlayerPrefs.SetInt ("bot3sx33clrmrikelbm" + CurrentTruck, value);}
	}

	public static int TruckTopItem {
		get { return PlayerPrefs.GetInt ("tot3sx33clrmrikelbm" + CurrentTruck, 0);}
		set{ PlayerPrefs.SetInt ("tot3sx33clrmrikelbm" + CurrentTruck, value);}
	}

	/// <summary>
	/// The key joins the truck and item index, so truck "X" with item 3 becomes
	/// "ac3xap34Xa3asd334". This only ever records true; nothing here clears a purchase.
	/// </summary>
	public static void SetBoughtMiddleItem (string truck, int item){
		ObscuredPrefs.SetBool ("ac3xap34" + truck + "a" + item + "asd334", true);
	}

	/// <summary>
	/// Returns false for any truck and item pair that was never recorded.
	/// </summary>
	public static bool GetBoughtMiddleItem (string truck, int item){
		return ObscuredPrefs.GetBool ("ac3xap34" + truck + "a" + item + "asd334", false);
	}



	/// <summary>
	/// Uses its own prefix and separator, so bottom-item flags are kept apart from middle-item
	/// flags for the same truck and index.
	/// </summary>
	public static void SetBoughtBottomItem (string truck, int item){
		ObscuredPrefs.SetBool ("acbx3xap34" + truck + "s" + item + "acbx3xap34", true);
	}

	public static bool GetBoughtBottomItem (string truck, int item){
		return ObscuredPrefs.GetBool ("acbx3xap34" + truck + "s" + item + "acbx3xap34", false);
	}

	/// <summary>
	/// Stores a per-truck, per-index flag in the same way as the middle and bottom items.
	/// </summary>
	public static void SetBoughtTopItem (string truck, int item){
		ObscuredPrefs.SetBool ("a23sc3xap34" + truck + "a" + item + "a23sc3xap34", true);
	}

	public static bool GetBoughtTopItem (string truck, int item){
		
		return ObscuredPrefs.GetBool ("a23sc3xap34" + truck + "a" + item + "a23sc3xap34", false);
	}

	/// <summary>
	/// Records that the named truck has been bought; GetTruckBought reads false until this runs.
	/// </summary>
	public static void SetTruckBought (string Name){
		ObscuredPrefs.SetBool ("ac3xap34" + Name + "aasd334", true);
	}

	public static bool GetTruckBought(string Name){
		return ObscuredPrefs.GetBool ("ac3xap34" + Name + "aasd334", false);
	}

	/* PROPERTY
	 */
	public static int XpToLevelUp {
		// Read-only and derived from the stored Level, so a saved Level of 3 gives 1000 + 2 × 200
		// = 1400.
		get {
			return TsTools.XpToLevelUp (Level);
		}
	}

	/// <summary>
	/// Reads true until false is stored.
	/// </summary>
	public static bool member
	{
		get { return ObscuredPrefs.GetBool ("asd3dd4rkk3k34kkdlxczxc", true);}
		set{ ObscuredPrefs.SetBool ("asd3dd4rkk3k34kkdlxczxc", value);}
	}
}
