/*
 * Static helpers. saveScene and loadScene keep a snapshot of the props of the normal stage, while
 * the parsers read text values with the invariant culture.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

// Shared helpers: random numbers, resource loading, prop lists, the bonus-stage save and text parsing.
public static class Utils {

	/// <summary>
	/// Random.Range with ints excludes max: random(1, 4) gives 1, 2 or 3.
	/// </summary>
	public static int random(int min, int max) {
		return Random.Range(min, max);
	}

	/// <summary>
	/// Draws without repeats by removing each pick. Example: pool {5,6,7} with count 2 might give
	/// {6,5}. count must not exceed the pool length, or the empty list is indexed and throws.
	/// </summary>
	public static int[] random(int[] pool, int count) {
		List<int> rest = new List<int>(pool);
		int[] result = new int[count];
		for (int i = 0; i < count; i++) {
			int index = Random.Range(0, rest.Count);
			result[i] = rest[index];
			rest.RemoveAt(index);
		}
		return result;
	}

	public static Object loadObject(string folder, string name) {
		return Resources.Load(folder + "/" + name);
	}

	/// <summary>
	/// The copy is built before dest is cleared, so passing one list as both dest and src keeps its
	/// items. The new Props carry only the fields listed.
	/// </summary>
	public static void cpoyList(List<Prop> dest, List<Prop> src) {
		List<Prop> copy = new List<Prop>();
		foreach (Prop prop in src) {
			Prop item = new Prop();
			item.Id = prop.Id;
			item.propType = prop.propType;
			item.Name = prop.Name;
			item.position = prop.position;
			item.localScale = prop.localScale;
			item.worth = prop.worth;
			item.catchSpeed = prop.catchSpeed;
			item.propMotionClass = prop.propMotionClass;
			copy.Add(item);
		}
		dest.Clear();
		dest.AddRange(copy);
	}

	/// <summary>
	/// Returns the first entry with a matching Id, or null.
	/// </summary>
	public static Censorship getpropListByCensorshipID(int id) {
		foreach (Censorship censorship in GlobalDataManager.censorshipList) {
			if (censorship.Id == id) {
				return censorship;
			}
		}
		return null;
	}

	/// <summary>
	/// Records the level name, which LoadingSceneController later loads again, and a copy of the
	/// current props.
	/// </summary>
	public static void saveScene() {
		GlobalDataManager.currentNormalSceneName = Application.loadedLevelName;
		cpoyList(GlobalDataManager.tempSceneProp, GlobalDataManager.curSceneProp);
	}

	public static void loadScene() {
		cpoyList(GlobalDataManager.curSceneProp, GlobalDataManager.tempSceneProp);
	}

	/// <summary>
	/// Only the empty string gives 0; null and non-numbers throw.
	/// </summary>
	public static int toInt(string text) {
		if (text == string.Empty) {
			return 0;
		}
		return int.Parse(text, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The invariant culture reads "1.5" the same in every locale.
	/// </summary>
	public static float toFloat(string text) {
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	public static bool toBool(string text) {
		return bool.Parse(text);
	}

	/// <summary>
	/// Example: "(1, 2.5, 3)" gives (1, 2.5, 3). Extra parts are ignored, and fewer than three
	/// throw.
	/// </summary>
	public static Vector3 toVector3(string text) {
		string[] parts = text.Trim().TrimStart('(').TrimEnd(')').Split(',');
		return new Vector3(toFloat(parts[0].Trim()), toFloat(parts[1].Trim()), toFloat(parts[2].Trim()));
	}

	public static Vector2 toVector2(string text) {
		string[] parts = text.Trim().TrimStart('(').TrimEnd(')').Split(',');
		return new Vector2(toFloat(parts[0].Trim()), toFloat(parts[1].Trim()));
	}

	/// <summary>
	/// The name must match a member exactly, including case, or this throws.
	/// </summary>
	public static PropMotionManager.motionWay toMotion(string text) {
		return (PropMotionManager.motionWay)System.Enum.Parse(typeof(PropMotionManager.motionWay), text);
	}

	public static void setActive(GameObject target, bool on) {
		target.SetActive(on);
	}

	public static void destroy(GameObject target) {
		Object.Destroy(target);
	}
}
