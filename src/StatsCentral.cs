/*
 * Keeps the persistent stats object alive across scene loads, and saves it to PlayerPrefs as a
 * JSON object tree under the player name default. On load, a saved tree is rebuilt and the rebuilt
 * copy becomes instance; with no save, the current components are used. Either way, updateStats
 * links SessionStats into GameStats, publishes it as Master.stats, and broadcasts updateStats
 * after a wait.
 */
using UnityEngine;


/*
	!!!!!!!!!!!!!!!!!!!
	PLAYER PREFS SAVE!
*/
public class StatsCentral : MonoBehaviour {
	public static StatsCentral instance;
	public static bool canSave = true;
	
	public bool willReset;
	
	/// <summary>
	/// The first StatsCentral starts the stats; the one that load rebuilds only takes over.
	/// </summary>
	void Awake() {
		if(instance == null) {
			init();
			load();
		}
	}
	
	public  void init() {
		instance = this;

		DontDestroyOnLoad(gameObject);
		
		transform.position = new Vector3(100f, 0f, 0f);
	}
	
	
	public static void load() {
		LevelSerializer.PlayerName = "default";
		// With no saved key, the components already on this object become the stats.
		if(PlayerPrefs.HasKey(LevelSerializer.PlayerName)) {
			JSONLevelSerializer.LoadObjectTree(PlayerPrefs.GetString(LevelSerializer.PlayerName), instance.onComplete);
		} else {
			instance.updateStats();
		}
	}
	
	public static void save() {
		if(StatsCentral.canSave) {
			GameStats st = instance.GetComponent<GameStats>();
			// The sessionStats link is empty while the tree is serialised and restored right
			// after. Writing to disk is deferred through WaitToDo under the name saveGame.
			st.sessionStats = null;
			
			string jsonTree = JSONLevelSerializer.SaveObjectTree(instance.gameObject);
			st.sessionStats = instance.GetComponent<SessionStats>();
			PlayerPrefs.SetString(LevelSerializer.PlayerName,jsonTree);
			PuppetMaster.WaitToDo(PlayerPrefs.Save, 2, "saveGame", ActiveState.Generic);
		}
	}
	
	public static void reset() {
		// Each component type listed by the PrefabIdentifier is removed and added back by name, so
		// it returns with default values. The stats are then linked again.
		System.Collections.Generic.List<string> comps = 
			instance.GetComponent<PrefabIdentifier>().Components;
			
		foreach(string comp in comps) {
			Radical.RemoveComponent(instance.gameObject, System.Type.GetType(comp));
			instance.gameObject.AddComponent(comp);
		}
		
		GameMaster.mainStats = instance.GetComponent<SessionStats>();
		instance.updateStats();
	}
	
	private void updateStats() {
		GameStats gstats = instance.GetComponent<GameStats>();
			gstats.sessionStats = instance.GetComponent<SessionStats>();
			Master.stats = gstats;
			PuppetMaster.WaitToDo(updateStats2, 0, "updateStats", ActiveState.Generic);
	}
	
	void updateStats2() {
		Master.caller.Call("updateStats");
	}
		
	/// <summary>
	/// Runs when the tree has loaded: the rebuilt object is kept across scene loads and becomes
	/// instance, then publishes its stats.
	/// </summary>
	private void onComplete(JSONLevelLoader obj) {
		DontDestroyOnLoad(obj.Last);
		instance = obj.Last.GetComponent<StatsCentral>();
		instance.updateStats();
	}
}
