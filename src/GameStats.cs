using UnityEngine;

/// <summary>
/// The saved progress: golds and upgrade levels; the session stats are attached at load.
/// </summary>
public class GameStats : MonoBehaviour {
	public int golds;
	public UpgradeStats upgradeStats = new UpgradeStats();
	public SessionStats sessionStats;
}
